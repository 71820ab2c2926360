/*
 * Holds the image path, optional image style and text shown by one map legend entry.
 */
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing;

public partial class ConnectionTracingMapLegendItem : ComponentBase
{
    [Parameter]
    public string ImagePath { get; set; } = default!;

    [Parameter]
    public string Text { get; set; } = default!;

    [Parameter] public string? ImageStyle { get; set; }
}
