/*
 * Formats a MudColor as a hex string using MudBlazor's Hex output format.
 */
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class MudColorExtensions
{
    public static string ToHex(this MudColor color) => color.ToString(MudColorOutputFormats.Hex);
}
