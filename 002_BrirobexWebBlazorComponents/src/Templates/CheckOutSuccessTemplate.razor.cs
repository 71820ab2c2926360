/*
 * Renders the check-out confirmation through KioskSuccessTemplate, with a non-primary header, a
 * check-circle icon and the caller's ContinueButton. Unlike the check-in version, it takes the
 * displayed name as a parameter instead of reading the kiosk service, and it leaves the
 * SuccessText slot unset.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Templates;

public class CheckOutSuccessTemplate : ComponentBase {
    [Inject] private IKioskService KioskService { get; set; }

    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }
    [Parameter] public RenderFragment ContinueButton { get; set; }
    [Parameter] public bool AreMultiplePeopleCheckingOut { get; set; }
    [Parameter] public string FirstCheckedOutUserFullName { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<KioskSuccessTemplate>(0);
        builder.AddAttribute(1, "AuthCode", AuthCode);
        builder.AddAttribute(2, "PropertyId", PropertyId);
        builder.AddAttribute(3, "IsHeaderPrimaryColor", false);
        builder.AddAttribute(4, "SuccessHeader", (RenderFragment)(headerBuilder => {
            // A group check-out gets the generic message. Otherwise FirstCheckedOutUserFullName
            // fills the format placeholder, and a null name formats as empty text.
            headerBuilder.AddContent(5, AreMultiplePeopleCheckingOut
                ? Resource.YoureGoodToGo
                : string.Format(Resource.YoureGoodToGoName, FirstCheckedOutUserFullName));
        }));
        builder.AddAttribute(6, "SuccessImage", (RenderFragment)(imageBuilder => {
            imageBuilder.OpenComponent<FeatureIcon>(7);
            imageBuilder.AddAttribute(8, "Icon", "icon-check-circle");
            imageBuilder.CloseComponent();
        }));
        builder.AddAttribute(9, "SuccessButton", (RenderFragment)(buttonBuilder => {
            buttonBuilder.AddContent(10, ContinueButton);
        }));
        builder.CloseComponent();
    }
}
