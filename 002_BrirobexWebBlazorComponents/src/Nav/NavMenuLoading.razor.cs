/*
 * Renders a static placeholder for the side navigation while its real content loads: the logo on
 * large screens, then animated skeleton shapes laid out as a heading bar and two icon-and-label
 * rows. It takes no parameters and holds no state, so every render produces the same tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Brand;

namespace Brirobex.WebBlazor.Components.Nav;

public class NavMenuLoading : ComponentBase
{
    private const string CssScope = "b-4uf33pc1om";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, CssScope);
        builder.OpenComponent<MudContainer>(2);
        builder.AddComponentParameter(3, "Class", "d-flex flex-column");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudHidden>(5);
            // MudHidden hides its content at the breakpoint it is given, so with MdAndDown the
            // logo shows only on large screens and up, while the skeleton rows below show at every
            // width.
            content.AddComponentParameter(6, "Breakpoint", Breakpoint.MdAndDown);
            content.AddAttribute(7, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenElement(8, "div");
                hidden.AddAttribute(9, "class", "d-flex justify-center pt-4");
                hidden.AddAttribute(10, CssScope);
                hidden.OpenComponent<LinkLogo>(11);
                hidden.CloseComponent();
                hidden.CloseElement();
            }));
            content.CloseComponent();
            content.AddMarkupContent(12, "\r\n        ");

            content.OpenElement(13, "div");
            content.AddAttribute(14, "class", "d-flex py-4");
            content.AddAttribute(15, CssScope);
            // A single wide bar, 75% of the row and 40px tall, standing in for a heading; ml-2
            // offsets only this first shape.
            content.OpenComponent<MudSkeleton>(16);
            content.AddComponentParameter(17, "Class", "skeleton-loading ml-2");
            content.AddComponentParameter(18, "Animation", Animation.Wave);
            content.AddComponentParameter(19, "SkeletonType", SkeletonType.Rectangle);
            content.AddComponentParameter(20, "Width", "75%");
            content.AddComponentParameter(21, "Height", "40px");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(22, "\r\n        ");

            content.OpenElement(23, "div");
            content.AddAttribute(24, "class", "d-flex py-2");
            content.AddAttribute(25, CssScope);
            // Each row pairs a 24px square, standing in for an icon, with a text skeleton at 80%
            // width; ml-3 leaves the gap an icon would leave before its label.
            content.OpenComponent<MudSkeleton>(26);
            content.AddComponentParameter(27, "Class", "skeleton-loading");
            content.AddComponentParameter(28, "Animation", Animation.Wave);
            content.AddComponentParameter(29, "SkeletonType", SkeletonType.Rectangle);
            content.AddComponentParameter(30, "Width", "24px");
            content.AddComponentParameter(31, "Height", "24px");
            content.CloseComponent();
            content.AddMarkupContent(32, "\r\n            ");
            // No SkeletonType is set here, so MudSkeleton's default text shape is used, and with
            // no Height its height comes from that shape and the styles rather than a fixed size.
            content.OpenComponent<MudSkeleton>(33);
            content.AddComponentParameter(34, "Class", "skeleton-loading ml-3");
            content.AddComponentParameter(35, "Animation", Animation.Wave);
            content.AddComponentParameter(36, "Width", "80%");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(37, "\r\n        ");

            // Repeats the previous row unchanged so the placeholder shows two identical entries.
            content.OpenElement(38, "div");
            content.AddAttribute(39, "class", "d-flex py-2");
            content.AddAttribute(40, CssScope);
            content.OpenComponent<MudSkeleton>(41);
            content.AddComponentParameter(42, "Class", "skeleton-loading");
            content.AddComponentParameter(43, "Animation", Animation.Wave);
            content.AddComponentParameter(44, "SkeletonType", SkeletonType.Rectangle);
            content.AddComponentParameter(45, "Width", "24px");
            content.AddComponentParameter(46, "Height", "24px");
            content.CloseComponent();
            content.AddMarkupContent(47, "\r\n            ");
            content.OpenComponent<MudSkeleton>(48);
            content.AddComponentParameter(49, "Class", "skeleton-loading ml-3");
            content.AddComponentParameter(50, "Animation", Animation.Wave);
            content.AddComponentParameter(51, "Width", "80%");
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
