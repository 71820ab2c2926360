using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Utils;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class IdDeobfuscation : ComponentBase
{
    [Parameter]
    public string? Class { get; set; }
    [Parameter]
    public string? Style { get; set; }
    
    /// <summary>
    /// Starts unset and only changes through the text field's ValueChanged callback.
    /// </summary>
    private string ObfuscatedUserId { get; set; }
    
    /// <summary>
    /// Called during each render, so the shown result is recomputed from the current field value
    /// rather than stored.
    /// </summary>
    private string UserIdString() => $"Real Id: {InsecureIdObfuscator.Deobfuscate(ObfuscatedUserId)}";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed constants, one per source position, so Blazor's diffing can
        // match elements between renders.
        builder.OpenElement(0, "div");
        builder.OpenComponent<MudPaper>(1);
        builder.AddAttribute(2, "Class", Class);
        builder.AddAttribute(3, "Style", Style);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.AddMarkupContent(5, "<h4>Id Deobfuscator</h4>\r\n        ");
            paper.OpenElement(6, "div");
            paper.AddAttribute(7, "class", "d-flex flex-row");
            paper.AddAttribute(8, "style", "align-items: center;");

            paper.OpenElement(9, "div");
            paper.AddAttribute(10, "class", "pl-2");
            paper.OpenComponent<MudTextField<string>>(11);
            paper.AddAttribute(12, "Label", "Obfuscated Id");
            paper.AddAttribute(13, "Variant", Variant.Outlined);
            paper.AddAttribute(14, "Margin", Margin.Normal);
            paper.AddAttribute(15, "Value", ObfuscatedUserId);
            // The callback is created with this as receiver, so after it runs the component
            // re-renders and the result line picks up the new value.
            paper.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ObfuscatedUserId = value));
            paper.CloseComponent();
            paper.CloseElement();

            paper.OpenElement(17, "div");
            paper.AddAttribute(18, "class", "px-2");
            paper.OpenComponent<MudText>(19);
            paper.AddAttribute(20, "Typo", Typo.body1);
            paper.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, UserIdString())));
            paper.CloseComponent();
            paper.CloseElement();

            paper.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
