/*
 * Renders a company's logo with an optional name beside it, inside one flex container whose
 * classes come from HasBorder and Size. If no logo URI is given, the logo slot falls back to a
 * UserAvatar built from the name at the same Size. Otherwise the URI is shown as an image with the
 * name as its alt text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Profile;

namespace Brirobex.WebBlazor.Components.Companies;

public class CompanyListItem : ComponentBase
{
    [Parameter]
    public string Name { get; set; }

    [Parameter]
    public string Uri { get; set; }

    [Parameter]
    public bool HasBorder { get; set; }

    [Parameter]
    public string Style { get; set; }

    /// <summary>
    /// Defaults to true, so the name appears unless a parent turns it off explicitly.
    /// </summary>
    [Parameter]
    public bool ShowName { get; set; } = true;

    [Parameter]
    public Size Size { get; set; }

    /// <summary>
    /// The class list is rebuilt on every render. For example, HasBorder true with Size.Medium
    /// gives "company-logo d-flex gap-2 align-center has-border medium". With HasBorder false,
    /// "has-border" is dropped.
    /// </summary>
    private string DerivedClass
    {
        get
        {
            CssBuilder builder = new CssBuilder("company-logo d-flex gap-2 align-center");
            builder = builder.AddClass("has-border", HasBorder);
            // The lower-cased enum name becomes a class, so the size variants are styled by
            // matching CSS class names.
            builder = builder.AddClass(Size.ToString().ToLowerInvariant());
            return builder.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", DerivedClass);
        builder.AddAttribute(2, "style", Style);
        builder.AddAttribute(3, "b-of57vjz4wp");
        // Null, empty and whitespace-only URIs all count as "no logo" and show the avatar instead
        // of a broken image.
        if (string.IsNullOrWhiteSpace(Uri))
        {
            builder.OpenComponent<UserAvatar>(4);
            builder.AddComponentParameter(5, "Name", Name);
            builder.AddComponentParameter(6, "Size", Size);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "image-container");
            builder.AddAttribute(9, "b-of57vjz4wp");
            builder.OpenElement(10, "img");
            builder.AddAttribute(11, "class", "company-logo-image");
            builder.AddAttribute(12, "alt", Name);
            builder.AddAttribute(13, "src", Uri);
            builder.AddAttribute(14, "b-of57vjz4wp");
            builder.CloseElement();
            builder.CloseElement();
        }
        // The name is added as a text node inside the same flex div, so the gap-2 spacing
        // separates it from the logo.
        if (ShowName)
        {
            builder.AddContent(15, Name);
        }
        builder.CloseElement();
    }
}
