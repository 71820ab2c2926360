namespace Brirobex.WebShared.Enums;

/// <summary>
/// Light to Bold are the weights the text component styles; the other names are kept as synonyms of them.
/// </summary>
public enum FontWeight
{
    Light,
    Book,
    Regular,
    Medium,
    SemiBold,
    Bold,
    Thin = Light,
    Reduced = Light,
    Normal = Regular,
    Italic = Regular,
    Semibold = SemiBold,
    Strong = Bold,
    Heavy = Bold,
    ExtraBold = Bold
}
