// Stands in for the NuGet package TinyMCE.Blazor (not served here): the rich-text editor component.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TinyMCE.Blazor;

/// <summary>
/// A plain text area standing in for the rich-text box: it shows the text that Value (the editor's
/// HTML) holds, and each keystroke reports the typed text as HTML through ValueChanged (a paragraph
/// for each block between blank lines, a line break for each other line). Of Conf only "height"
/// (pixels) is used; no script is loaded from ScriptSrc. The "data-mce-placeholder" attribute
/// becomes the text area's placeholder.
/// </summary>
public class Editor : ComponentBase
{
    private string _html;
    private string _text;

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

    protected override void OnParametersSet()
    {
        // A value other than the HTML last reported (e.g. the loaded details) replaces what the text area shows.
        if (Value != _html)
        {
            _html = Value;
            var lines = Regex.Replace(Regex.Replace(Value ?? "", @"<br\s*/?>|</(li|ul|ol)>", "\n"), @"</(p|h\d)>", "\n\n");
            _text = WebUtility.HtmlDecode(Regex.Replace(lines, "<[^>]*>", "")).Trim();
        }
    }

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
        builder.AddAttribute(6, "value", _text);
        builder.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
        builder.CloseElement();
    }

    private Task OnInput(ChangeEventArgs e)
    {
        _text = e.Value?.ToString() ?? "";
        _html = string.Concat(Regex.Split(_text.Replace("\r\n", "\n").Trim(), @"\n\s*\n").Where(block => block.Trim().Length > 0)
            .Select(block => $"<p>{string.Join("<br>", block.Split('\n').Select(WebUtility.HtmlEncode))}</p>"));
        return ValueChanged.InvokeAsync(_html);
    }
}
