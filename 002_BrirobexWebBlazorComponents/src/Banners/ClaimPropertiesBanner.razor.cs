/*
 * A banner that takes a property count, a click callback and a CSS class from its parent. It
 * derives its title, subtitle and button text by passing that count, with matching singular and
 * plural resource strings, to shared helpers.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Banners;

public partial class ClaimPropertiesBanner
{
    [Parameter] public int PropertyCount { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public string Class { get; set; }

    /// <summary>
    /// This is an expression-bodied property, so it is recomputed on every read and a new
    /// PropertyCount from the parent shows up on the next render.
    /// </summary>
    private string Title => PropertyCount.FormatCountWithPluralisation(
        Resource.ClaimablePropertiesBannerTitleFormatSingular,
        Resource.ClaimablePropertiesBannerTitleFormatPlural);

    private string Subtitle => StringUtils.Pluralisation(PropertyCount,
        Resource.ClaimablePropertiesBannerSubtitleSingular,
        Resource.ClaimablePropertiesBannerSubtitlePlural);

    private string ButtonText => StringUtils.Pluralisation(PropertyCount, Resource.ViewProperty, Resource.ViewProperties);
}
