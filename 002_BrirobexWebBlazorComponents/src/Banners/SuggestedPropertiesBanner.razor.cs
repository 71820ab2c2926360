/*
 * Shows a banner about suggested properties by building its text from PropertyCount and the
 * company name. It hands that text to AlertBanner as an Info alert with an icon and an action
 * button. The title, subtitle and button text each pass a singular and a plural resource to
 * Pluralisation along with PropertyCount.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Banners;

public class SuggestedPropertiesBanner : ComponentBase
{
    [Parameter] public int PropertyCount { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string FirstMonitoringCompanyName { get; set; }

    /// <summary>
    /// The chosen format receives FirstMonitoringCompanyName as argument 0 and PropertyCount as
    /// argument 1, so both resource strings must use those positions.
    /// </summary>
    private string Title => string.Format(
        PropertyCount.Pluralisation(Resources.Resource.SuggestedPropertiesBannerTitleFormatSingular, Resources.Resource.SuggestedPropertiesBannerTitleFormatPlural),
        FirstMonitoringCompanyName,
        PropertyCount);

    private string Subtitle => PropertyCount.Pluralisation(Resources.Resource.SuggestedPropertiesBannerSubtitleSingular, Resources.Resource.SuggestedPropertiesBannerSubtitlePlural);

    private string ButtonText => PropertyCount.Pluralisation(Resources.Resource.ViewProperty, Resources.Resource.ViewProperties);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AlertBanner>(0);
        builder.AddComponentParameter(1, "Title", Title);
        builder.AddComponentParameter(2, "Subtitle", Subtitle);
        // With Info, AlertBanner adds the is-info class and colours the icon BrirobexInfo. Because
        // Icon is set here and UseFeatureIcon defaults to true, a FeatureIcon is rendered.
        builder.AddComponentParameter(3, "Severity", Severity.Info);
        builder.AddComponentParameter(4, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11 7h2v2h-2zm0 4h2v6h-2zm1-9C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.41 0-8-3.59-8-8s3.59-8 8-8 8 3.59 8 8-3.59 8-8 8z\"/>");
        builder.AddComponentParameter(5, "ActionText", ButtonText);
        // AlertBanner renders ButtonText as a button only when this callback has a delegate.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, OnClick));
        builder.AddComponentParameter(7, "Class", Class);
        builder.CloseComponent();
    }
}
