/*
 * Code-behind for a kiosk success screen that holds only parameters for the markup and an injected
 * kiosk service. The parameters are a property id, an auth code and a header-colour flag, plus
 * four render fragments that supply the text, image, header and button the markup places.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Tasks.SharedTask;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Templates;

[SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
public partial class KioskSuccessTemplate
{
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }
    [Parameter] public bool IsHeaderPrimaryColor { get; set; }
    [Parameter] public RenderFragment SuccessText { get; set; }
    [Parameter] public RenderFragment SuccessImage { get; set; }
    [Parameter] public RenderFragment SuccessHeader { get; set; }
    [Parameter] public RenderFragment SuccessButton { get; set; }
    [Inject] private IKioskService KioskService { get; set; }
}
