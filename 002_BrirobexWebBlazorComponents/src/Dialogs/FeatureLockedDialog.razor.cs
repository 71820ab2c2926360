/*
 * Shows an upgrade prompt inside an EmptyBaseDialog that has no close icon and ignores backdrop
 * clicks. The prompt holds a resource heading, the caller's FeatureSpecificText, a resource
 * login-to-upgrade line and a full-width button whose clicks go to OnButtonClicked. Visibility
 * comes in as IsVisible, and a change reported by the inner dialog is written back to this
 * component's own IsVisible.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class FeatureLockedDialog : ComponentBase
{
    [Parameter] public string FeatureSpecificText { get; set; }
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public EventCallback OnButtonClicked { get; set; }
    [Parameter] public string ButtonText { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The tree is built by hand, so every Open call needs a matching Close in the same order.
        // The sequence numbers stay fixed literals so the renderer can match frames between
        // renders.
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "HasCloseIcon", false);
        builder.AddComponentParameter(2, "DisableBackdropClick", true);
        builder.AddComponentParameter(3, "IsVisible", IsVisible);
        // The receiver is this component, so it re-renders after storing the reported value.
        builder.AddComponentParameter(4, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "main-content");

            content.OpenComponent<MudText>(9);
            content.AddComponentParameter(10, "Typo", Typo.h3);
            content.AddComponentParameter(11, "Class", "mb-4");
            content.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Resource.UpgradeNeeded)));
            content.CloseComponent();

            content.OpenComponent<MudText>(15);
            content.AddComponentParameter(16, "Typo", Typo.body1);
            content.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, FeatureSpecificText)));
            content.CloseComponent();

            content.OpenComponent<MudText>(20);
            content.AddComponentParameter(21, "Typo", Typo.body1);
            content.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, Resource.LoginToBrirobexToUpgradePlan)));
            content.CloseComponent();

            content.OpenComponent<BrirobexButton>(25);
            content.AddComponentParameter(26, "FullWidth", true);
            // The parameterless OnButtonClicked callback is wrapped as a MouseEventArgs callback,
            // and the mouse arguments are dropped.
            content.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnButtonClicked));
            content.AddComponentParameter(28, "Class", "button-return");
            // ButtonText and FeatureSpecificText are added as text content, so any markup in them
            // is shown encoded rather than rendered as HTML.
            content.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, ButtonText)));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
