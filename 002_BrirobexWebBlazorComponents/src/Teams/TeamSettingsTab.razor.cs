/*
 * Hosts a team's settings as two vertical tabs, general and overdue dialer. Both receive the same
 * Team and OnSettingsChanged callback, so a save in either one reaches this component's parent.
 * The overdue dialer tab is enabled only for teams on the Premium subscription level.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Teams;
using BriroBex.Portable.Common.DataEnums;

namespace Brirobex.WebBlazor.Components.Teams;

public class TeamSettingsTab : ComponentBase
{
    [Parameter] public TeamDto Team { get; set; } = null!;
    [Parameter] public EventCallback OnSettingsChanged { get; set; }
    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Class);
        builder.OpenComponent<ViewTabs>(2);
        builder.AddComponentParameter(3, "Vertical", true);
        builder.AddComponentParameter(4, "Variant", TabVariant.FilledGray);
        builder.AddComponentParameter(5, "Style", "padding-right: 96px;");
        builder.AddComponentParameter(6, "MobileClass", "pb-4");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(tabs =>
        {
            tabs.OpenComponent<ViewTab>(8);
            tabs.AddComponentParameter(9, "Name", Resource.General);
            tabs.AddAttribute(10, "ChildContent", (RenderFragment)(generalTab =>
            {
                generalTab.OpenComponent<TeamGeneralSettingsTab>(11);
                generalTab.AddComponentParameter(12, "Team", Team);
                // The parent's callback is handed on directly, so this component adds no handling
                // of its own between the child tab and the parent.
                generalTab.AddComponentParameter(13, "OnSettingsChanged", EventCallback.Factory.Create(this, OnSettingsChanged));
                generalTab.CloseComponent();
            }));
            tabs.CloseComponent();

            tabs.OpenComponent<ViewTab>(15);
            tabs.AddComponentParameter(16, "Name", Resource.OverdueDialer);
            // Any subscription level other than Premium disables the dialer tab. Team must not be
            // null here, because SubscriptionLevel is read without a null check.
            tabs.AddComponentParameter(17, "Disabled", !(Team.SubscriptionLevel == TeamSubscriptionLevel.Premium));
            tabs.AddAttribute(18, "ChildContent", (RenderFragment)(dialerTab =>
            {
                dialerTab.OpenComponent<TeamOverdueDialerSettingsTab>(19);
                dialerTab.AddComponentParameter(20, "Team", Team);
                // Uses the same callback as the general tab, so a save in either tab is reported
                // to the parent the same way.
                dialerTab.AddComponentParameter(21, "OnSettingsChanged", EventCallback.Factory.Create(this, OnSettingsChanged));
                dialerTab.CloseComponent();
            }));
            tabs.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
