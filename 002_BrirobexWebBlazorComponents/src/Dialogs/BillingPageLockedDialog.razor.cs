/*
 * Shows a blocking notice that billing needs an administrator: a heading, two explanatory lines
 * and a bulleted list of the names in Admins, followed by a full-width acknowledgement button. It
 * renders through EmptyBaseDialog with the close icon hidden and backdrop clicks disabled.
 * Visibility changes reported by that dialog are written back into this component's IsVisible.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Resources;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class BillingPageLockedDialog : ComponentBase
{
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter] public EventCallback OnButtonClicked { get; set; }
    [Parameter] public List<string> Admins { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "HasCloseIcon", false);
        builder.AddComponentParameter(2, "DisableBackdropClick", true);
        builder.AddComponentParameter(3, "IsVisible", IsVisible);
        // The callback's receiver is this component, so the assignment is followed by a re-render
        // and the new value is passed down again on the next build.
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenElement(6, "div");
            dialog.AddAttribute(7, "class", "main-content");

            dialog.OpenComponent<MudText>(8);
            dialog.AddComponentParameter(9, "Typo", Typo.h3);
            dialog.AddComponentParameter(10, "Class", "mb-4");
            dialog.AddComponentParameter(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, Resource.YouNeedAnAdminToUpgrade)));
            dialog.CloseComponent();

            dialog.OpenComponent<MudText>(13);
            dialog.AddComponentParameter(14, "Typo", Typo.body1);
            dialog.AddComponentParameter(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, Resource.ContactAdminToTurnOnBilling)));
            dialog.CloseComponent();

            dialog.OpenComponent<MudText>(17);
            dialog.AddComponentParameter(18, "Typo", Typo.body1);
            dialog.AddComponentParameter(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, Resource.YourAdminsAre)));
            dialog.CloseComponent();

            // Admins must be non-null, because enumerating a null list throws while the tree is
            // built. An empty list leaves the "your admins are" line with no names under it. Each
            // iteration reuses sequence numbers 21 to 26, and the foreach variable is fresh per
            // iteration, so each lambda captures its own name.
            foreach (var admin in Admins)
            {
                dialog.OpenComponent<MudText>(21);
                dialog.AddComponentParameter(22, "Class", "admin-name");
                dialog.AddComponentParameter(23, "Typo", Typo.body1);
                dialog.AddComponentParameter(24, "ChildContent", (RenderFragment)(text =>
                {
                    // The bullet is a fixed markup literal. The admin name is added separately as
                    // text, so it is encoded rather than parsed as markup.
                    text.AddMarkupContent(25, "• ");
                    text.AddContent(26, admin);
                }));
                dialog.CloseComponent();
            }

            dialog.OpenComponent<BrirobexButton>(27);
            dialog.AddComponentParameter(28, "FullWidth", true);
            // The button only forwards the click to OnButtonClicked and does not change IsVisible
            // itself, so hiding the dialog after the click is left to that handler.
            dialog.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnButtonClicked));
            dialog.AddComponentParameter(30, "Class", "button-return");
            dialog.AddComponentParameter(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, Resource.GotItButtonText)));
            dialog.CloseComponent();

            dialog.CloseElement();
        }));
        builder.CloseComponent();
    }
}
