/*
 * Builds image file names for a risk's map pin or icon from its type and read state. Both public
 * methods feed one private builder, which looks up a filename stub per type and falls back to a
 * general stub for unlisted types.
 */
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class RiskTypeExtensions
{
    public static string GetRiskPinPath(this RiskType riskType, bool isRead)
    {
        return GetImagePathFromAttributes(riskType, isRead, true);
    }
        
    public static string GetRiskIconPath(this RiskType riskType, bool isRead)
    {
        return GetImagePathFromAttributes(riskType, isRead, false);
    }

    /// <summary>
    /// Stubs are file name fragments, so they must match the image asset names exactly, even where
    /// they differ from the enum name.
    /// </summary>
    private static readonly Dictionary<RiskType, string> TypeToPathFilenameStub = new()
    {
        {RiskType.Falling_from_heights, "falling_from_heights"},
        {RiskType.Drowning, "drowning"},
        {RiskType.Mobile_equipment, "mobile_equipment"},
        {RiskType.Working_with_livestock, "livestock"},
        {RiskType.Working_with_hazardous_substances, "chem_hazardous_substance"},
        {RiskType.Entrapment, "entrapment"},
        {RiskType.Confined_space, "confined_spaces"},
        {RiskType.Hazardous_energy, "hazardous_energy"},
        {RiskType.Dangerous_energy, "dangerous_energy"},
        {RiskType.Fire, "fire"},
        {RiskType.Slips___trips, "slips_and_tricks"},
        {RiskType.Manual_handling, "manual_handling"},
        {RiskType.Storage, "loading_facility"},
        {RiskType.Entrances___exits, "entrance_way"},
        {RiskType.Loading___unloading, "stock_yard"},
    };

    private static string GetImagePathFromAttributes(RiskType riskType, bool isRead, bool isPin)
    {
        if(!TypeToPathFilenameStub.TryGetValue(riskType, out var typeFilenameStub))
        {
            typeFilenameStub = "general_risk";
        }
        var riskRead = isRead ? "read" : "unread";
        var pinOrIconString = isPin ? "pin" : "icon";
        var pinOrIconSizes = isPin ? "51x33" : "250x250";
        // E.g. an unread pin for Fire gives risk_unread_pin_fire_51x33.png, and a read icon for an
        // unlisted type gives risk_read_icon_general_risk_250x250.png.
        return $"risk_{riskRead}_{pinOrIconString}_{typeFilenameStub}_{pinOrIconSizes}.png";
    }
}
