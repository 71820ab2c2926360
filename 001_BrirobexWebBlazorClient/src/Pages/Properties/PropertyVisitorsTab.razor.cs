/*
 * Renders a property's visitors tab inside a lockable feature panel and switches that panel
 * between a visitor list and one visitor's details. BuildRenderTree passes BuildTabContent as the
 * panel's child content, and BuildTabContent reads IsVisitorsTableVisible and UserId to pick the
 * child to render. The list child gets ShowVisitorDetails, which stores the chosen user id and
 * hides the list. The details child gets CloseVisitorDetails, which shows the list again, and each
 * callback requests a rerender so the swap appears.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Visitors;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyVisitorsTab : ComponentBase
{
    /// <summary>
    /// Comes from an ancestor's cascading value, not an attribute, and is forwarded unchanged to
    /// the panel and to whichever child is shown.
    /// </summary>
    [CascadingParameter] public long PropertyId { get; set; }
    [Parameter]          public bool IsUnlocked { get; set; }

    /// <summary>
    /// Starts true so the list shows first; false means the details view for UserId is rendered
    /// instead.
    /// </summary>
    private bool IsVisitorsTableVisible { get; set; } = true;
    private long UserId                 { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.VisitorsPageTitle);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenComponent<LockablePropertyTab>(3);
        builder.AddComponentParameter(4, "PropertyId", PropertyId);
        builder.AddComponentParameter(5, "Title", Resource.VisitorsPageTitle);
        builder.AddComponentParameter(6, "IsBeta", true);
        builder.AddComponentParameter(7, "ImageSrc", "_content/Brirobex.WebBlazor.Components/images/featureHighlights/visitors.png");
        builder.AddComponentParameter(8, "FeatureName", Resource.VisitorLog);
        builder.AddComponentParameter(9, "FeatureTagLine", Resource.DocumentsInductionsAndDetails);
        builder.AddComponentParameter(10, "FeatureDescription", Resource.VisitorsLockedDescription);
        builder.AddComponentParameter(11, "IsUnlocked", IsUnlocked);
        builder.AddAttribute(12, "ChildContent", new RenderFragment(BuildTabContent));
        builder.CloseComponent();
    }

    private void BuildTabContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "visitor-page-container");
        builder.AddAttribute(15, "b-roptfxpfyc");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "container");
        builder.AddAttribute(18, "b-roptfxpfyc");

        if (IsVisitorsTableVisible)
        {
            builder.OpenComponent<VisitorsPageContent>(19);
            builder.AddComponentParameter(20, "PropertyId", PropertyId);
            builder.AddComponentParameter(21, "ShowVisitorDetails", new Action<long>(ShowVisitorDetails));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<VisitorsDetails>(22);
            builder.AddComponentParameter(23, "PropertyId", PropertyId);
            builder.AddComponentParameter(24, "UserId", UserId);
            builder.AddComponentParameter(25, "Close", new Action(CloseVisitorDetails));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// UserId is set before the flag flips so the next render hands the chosen id to the details
    /// view; InvokeAsync runs StateHasChanged on the component's dispatcher.
    /// </summary>
    private async void ShowVisitorDetails(long userId)
    {
        UserId                = userId;
        IsVisitorsTableVisible = false;
        await InvokeAsync(StateHasChanged);
    }

    private async void CloseVisitorDetails()
    {
        // UserId is left as it was, since only the flag decides which view renders.
        IsVisitorsTableVisible = true;
        await InvokeAsync(StateHasChanged);
    }
}
