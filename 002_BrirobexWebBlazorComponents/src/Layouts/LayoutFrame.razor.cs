/*
 * Wraps ChildContent in a div whose class list is built from a base "layout-frame" class, the
 * caller's Class, a shadow class chosen from Shadow and a border class chosen from BorderColor.
 * The border class is added only when HasBorder is true. Style is passed through unchanged.
 */
using Enums = Brirobex.WebBlazor.Components.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Layouts;

public class LayoutFrame : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
    [Parameter]
    public bool HasBorder { get; set; } = false;
    [Parameter]
    public Enums.Shadow Shadow { get; set; } = Enums.Shadow.None;
    [Parameter]
    public Enums.BorderColor BorderColor { get; set; } = Enums.BorderColor.Default;
    [Parameter]
    public string? Class { get; set; } = null;
    [Parameter]
    public string? Style { get; set; } = null;

    /// <summary>
    /// Shadow.None and any unlisted value both map to an empty string.
    /// </summary>
    private string ShadowClass =>
        Shadow switch
        {
            Enums.Shadow.Xs => "shadow-xs",
            Enums.Shadow.Sm => "shadow-sm",
            Enums.Shadow.Md => "shadow-md",
            Enums.Shadow.Lg => "shadow-lg",
            Enums.Shadow.Xl => "shadow-xl",
            Enums.Shadow.None => string.Empty,
            _ => string.Empty
        };

    /// <summary>
    /// Any unlisted color falls back to "border-default". This class has no effect unless HasBorder
    /// is true.
    /// </summary>
    private string BorderClass =>
        BorderColor switch
        {
            Enums.BorderColor.Primary => "border-primary",
            Enums.BorderColor.Warning => "border-warning",
            Enums.BorderColor.Destructive => "border-destructive",
            Enums.BorderColor.Info => "border-info",
            Enums.BorderColor.Default => "border-default",
            _ => "border-default"
        };

    private string DerivedClass 
    {
        get
        {
            // For example, Class "p-4" with Shadow.Md and HasBorder false builds "layout-frame p-4
            // shadow-md".
            var builder =
                new CssBuilder("layout-frame")
                    .AddClass(Class)
                    .AddClass(ShadowClass)
                    .AddClass(BorderClass, HasBorder);

            return builder.Build();
        }
    }   

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", DerivedClass);
        builder.AddAttribute(2, "style", Style);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
