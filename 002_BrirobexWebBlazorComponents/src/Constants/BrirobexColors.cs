namespace Brirobex.WebBlazor.Components.Constants;

/// <summary>
///     Used to map legacy BrirobexColors to webblazor assets.
/// </summary>
internal static class BrirobexColors
{
    /// <summary>
    /// These hex values are kept for screens that still refer to the older colour names.
    /// </summary>
    public const string WebOrange = "#FFA500";
    public const string WebYellow = "#FFCC00";
}
