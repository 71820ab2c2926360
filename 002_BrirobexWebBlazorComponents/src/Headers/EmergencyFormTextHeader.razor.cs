/*
 * Declares the Title, Body and Optional parameters supplied to this form header component.
 */
namespace Brirobex.WebBlazor.Components.Headers;

public partial class EmergencyFormTextHeader
{
    [Parameter] public string? Title { get; set; }
    [Parameter] public string? Body { get; set; }
    [Parameter] public bool Optional { get; set; }
}
