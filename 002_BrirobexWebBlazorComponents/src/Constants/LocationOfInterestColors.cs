/*
 * Defines six hex colour constants for locations of interest and collects them in one array, in
 * declaration order.
 */
namespace Brirobex.WebBlazor.Components.Constants;

public static class LocationOfInterestColors
{
    public const string
        HexLime = "#BDFF00",
        HexOrange = "#FECF56",
        HexTurquoise = "#22EFCA",
        HexLightBlue = "#0094FF",
        HexPink = "#FF70F9",
        HexRed = "#FF0000";

    public static readonly string[] All = { HexLime, HexOrange, HexTurquoise, HexLightBlue, HexPink, HexRed };
}
