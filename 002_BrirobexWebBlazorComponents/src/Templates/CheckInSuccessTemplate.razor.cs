/*
 * Renders the check-in confirmation by filling the slots of a KioskSuccessTemplate: a
 * primary-coloured header greeting the current kiosk user by name, a check-circle icon, a reminder
 * rendered as markup, and the caller-supplied ContinueButton. The header reads
 * KioskService.CurrentUser at render time, so that user must already be set when this component
 * renders.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using System;

namespace Brirobex.WebBlazor.Components.Templates;

public class CheckInSuccessTemplate : ComponentBase {
    [Inject] private IKioskService KioskService { get; set; }

    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }
    [Parameter] public RenderFragment ContinueButton { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<KioskSuccessTemplate>(0);
        builder.AddAttribute(1, "AuthCode", AuthCode);
        builder.AddAttribute(2, "PropertyId", PropertyId);
        builder.AddAttribute(3, "IsHeaderPrimaryColor", true);
        builder.AddAttribute(4, "SuccessHeader", (RenderFragment)(headerBuilder => {
            // The resource is a format pattern whose placeholder receives the current user's name.
            headerBuilder.AddContent(5, string.Format(Resource.YouAreCheckedInX, KioskService.CurrentUser.Name));
        }));
        builder.AddAttribute(6, "SuccessImage", (RenderFragment)(imageBuilder => {
            imageBuilder.OpenComponent<FeatureIcon>(7);
            imageBuilder.AddAttribute(8, "Icon", "icon-check-circle");
            imageBuilder.CloseComponent();
        }));
        builder.AddAttribute(9, "SuccessText", (RenderFragment)(textBuilder => {
            textBuilder.OpenComponent<BrirobexText>(10);
            textBuilder.AddAttribute(11, "Size", FontSize.H6);
            textBuilder.AddAttribute(12, "Style", "max-width: 600px");
            textBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(contentBuilder => {
                // string.Format with no arguments collapses doubled braces in the resource and
                // would throw on any placeholder. MarkupString then emits its HTML unescaped
                // rather than as text.
                contentBuilder.AddContent(14, new MarkupString(string.Format(Resource.RememberToCheckOutWhenYouLeaveMarkup, Array.Empty<object>())));
            }));
            textBuilder.CloseComponent();
        }));
        builder.AddAttribute(15, "SuccessButton", (RenderFragment)(buttonBuilder => {
            buttonBuilder.AddContent(16, ContinueButton);
        }));
        builder.CloseComponent();
    }
}
