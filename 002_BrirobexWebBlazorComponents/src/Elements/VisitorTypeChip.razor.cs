using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Badges;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Elements;

/// <summary>
///     A Razor component that shows a colored chip indicating a visitor's type
/// </summary>
public class VisitorTypeChip : ComponentBase
{
    private const string ScopeId = "b-93rye98rju";

    /// <summary>
    ///     The visitor type from BriroBex.VisitorType.  Determines the color of the chip and the visitor
    ///     type string displayed.
    /// </summary>
    [Parameter]
    public VisitorType VisitorType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");
        builder.AddAttribute(2, ScopeId);
        builder.OpenComponent<OpBadge>(3);
        builder.AddComponentParameter(4, "Text", VisitorType.GetLocalizedDescription());
        builder.AddComponentParameter(5, "Class", "mt-1 " + TypeChipClass(VisitorType));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Internal and External have their own styles; every other visitor type falls back to the
    /// general visitor style.
    /// </summary>
    private static string TypeChipClass(VisitorType visitorType)
    {
        return visitorType switch
        {
            VisitorType.Internal => "chip-internal",
            VisitorType.External => "chip-external",
            _ => "chip-visitor"
        };
    }
}
