/*
 * Named colours for web components; one member keeps a lower-case, underscored name as written.
 */
namespace Brirobex.WebShared.Enums;

public enum WebColor
{
    White,
    Primary,
    brirobex_primary_800,
    DairyCream,
    SkimCream,
    SkimMilkPowder,
    StockWhite,
    LandDropWhisper,
    FieldStubble,
    SummerField,
    CropDust,
    TapRootTether,
    NoonVermin,
    SilageSinew,
    DarkTawBag,
    TinyHenHouse
}
