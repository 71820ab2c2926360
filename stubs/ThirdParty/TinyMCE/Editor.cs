// Stands in for the NuGet package TinyMCE.Blazor (not served here): the rich-text editor component.
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TinyMCE.Blazor;

/// <summary>
/// A plain text area bound to Value (the editor's HTML); each keystroke reports the text through
/// ValueChanged. Of Conf only "height" (pixels) is used; no script is loaded from ScriptSrc. The
/// "data-mce-placeholder" attribute becomes the text area's placeholder.
/// </summary>
public class Editor : ComponentBase
{
    [Parameter]
    public Dictionary<string, object> Conf { get; set; }

    [Parameter]
    public string ScriptSrc { get; set; }

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public bool Disable { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        object placeholder = null;
        AdditionalAttributes?.TryGetValue("data-mce-placeholder", out placeholder);
        object height = null;
        Conf?.TryGetValue("height", out height);

        builder.OpenElement(0, "textarea");
        builder.AddMultipleAttributes(1, AdditionalAttributes);
        builder.AddAttribute(2, "class", "tinymce-stand-in");
        builder.AddAttribute(3, "style", height == null ? "width: 100%;" : $"width: 100%; height: {height}px;");
        builder.AddAttribute(4, "placeholder", placeholder);
        builder.AddAttribute(5, "disabled", Disable);
        builder.AddAttribute(6, "value", Value);
        builder.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
        builder.CloseElement();
    }

    private Task OnInput(ChangeEventArgs e)
    {
        Value = e.Value?.ToString();
        return ValueChanged.InvokeAsync(Value);
    }
}
