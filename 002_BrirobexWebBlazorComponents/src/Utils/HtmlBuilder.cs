/*
 * Builds an HTML string through chained calls. A stack of open tag names makes each CloseElement
 * write the end tag for the innermost open element.
 */
using System.Text;

namespace Brirobex.WebBlazor.Components.Utils;

internal sealed class HtmlBuilder
{
    private readonly StringBuilder _stringBuilder = new();
    private readonly Stack<string> _openElements = new();

    public HtmlBuilder OpenElement(string element, params (string name, string value)[] attributes)
    {
        _openElements.Push(element);

        _stringBuilder.Append($"<{element}");
        foreach (var (name, value) in attributes)
        {
            _stringBuilder.Append($" {name}=\"{value}\"");
        }

        _stringBuilder.Append(">");

        return this;
    }

    public HtmlBuilder AddContent(string content)
    {
        _stringBuilder.Append(content);

        return this;
    }

    public HtmlBuilder CloseElement()
    {
        // Pop throws InvalidOperationException when no element is open.
        _stringBuilder.Append($"</{_openElements.Pop()}>");

        return this;
    }

    public string Build()
    {
        // Build requires every opened element to be closed first.
        if (_openElements.Any())
        {
            throw new Exception("Not all elements were closed");
        }

        return _stringBuilder.ToString();
    }
}
