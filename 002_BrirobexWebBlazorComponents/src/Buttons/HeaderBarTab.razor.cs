/*
 * Renders one clickable header tab: a MudBadge whose child content holds an optional beta label, a
 * MudButton titled from Tab, and a highlight strip. The badge count and visibility, the lock end
 * icon and the button title all come from the PropertyTab parameter. IsHighlighted both disables
 * the button and adds the "is-highlighted" class to the strip. Clicks go back to the parent
 * through TabClicked, which receives this same Tab.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Buttons;

public class HeaderBarTab : ComponentBase
{
    /// <summary>
    /// Added to each element as an attribute with no value, so that the component's scoped CSS
    /// selectors match them.
    /// </summary>
    private const string ScopeId = "b-phy7wb3y8y";

    private const string LockIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 8h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm-6 9c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2zm3.1-9H8.9V6c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2z\"/>";

    [Parameter]
    public Models.Properties.PropertyTab Tab { get; set; }

    [Parameter]
    public bool IsBeta { get; set; }

    [Parameter]
    public bool IsHighlighted { get; set; }

    [Parameter]
    public Action<Models.Properties.PropertyTab> TabClicked { get; set; }

    [Parameter]
    public string ButtonClass { get; set; }

    /// <summary>
    /// A null ButtonClass concatenates as empty, which gives " header-bar-tab-button".
    /// </summary>
    private string CombinedButtonClass => ButtonClass + " header-bar-tab-button";

    private string HighlightedClass => IsHighlighted ? "is-highlighted" : "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, ScopeId);

        builder.OpenComponent<MudBlazor.MudBadge>(2);
        // Tab is dereferenced here during rendering, so it must be set before the first render.
        builder.AddComponentParameter(3, "Content", (object)Tab.BadgeCount);
        builder.AddComponentParameter(4, "Visible", Tab.ShowBadge);
        builder.AddComponentParameter(5, "Overlap", true);
        builder.AddComponentParameter(6, "Color", MudBlazor.Color.Error);
        builder.AddComponentParameter(7, "Class", "mx-1");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(badgeBuilder =>
        {
            if (IsBeta)
            {
                badgeBuilder.OpenElement(9, "div");
                badgeBuilder.AddAttribute(10, "class", "beta");
                badgeBuilder.AddAttribute(11, ScopeId);
                badgeBuilder.AddContent(12, Resource.Beta.ToUpperInvariant());
                badgeBuilder.CloseElement();
            }

            badgeBuilder.OpenComponent<MudBlazor.MudButton>(13);
            badgeBuilder.AddComponentParameter(14, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => TabClicked.Invoke(Tab)));
            // Unlocked tabs get an empty end icon, and locked tabs get the LockIcon markup.
            badgeBuilder.AddComponentParameter(15, "EndIcon", Tab.IsUnlocked ? "" : LockIcon);
            badgeBuilder.AddComponentParameter(16, "Class", CombinedButtonClass);
            // A highlighted tab's button is disabled, so clicking the current tab never reaches
            // TabClicked.
            badgeBuilder.AddComponentParameter(17, "Disabled", IsHighlighted);
            badgeBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(19, Tab.Title);
            }));
            badgeBuilder.CloseComponent();

            badgeBuilder.OpenElement(21, "div");
            badgeBuilder.AddAttribute(22, "class", "highlight-box " + HighlightedClass);
            badgeBuilder.AddAttribute(23, ScopeId);
            badgeBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
