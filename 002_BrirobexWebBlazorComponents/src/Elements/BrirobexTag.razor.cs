/*
 * Renders a tag chip made of an optional leading image, the text through BrirobexText, and an
 * optional trailing close button. DerivedClass adds modifier classes based on which optional parts
 * are present, so the stylesheet can make room for them. The close button appears only when the
 * parent has bound CancelAction, and Disabled only reaches that button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Elements;

public class BrirobexTag : ComponentBase
{
    [Parameter]
    public string? Text { get; set; }

    [Parameter]
    public FontWeight Weight { get; set; } = FontWeight.Medium;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public EventCallback CancelAction { get; set; }

    [Parameter]
    public string? ImageSrc { get; set; }

    [Parameter]
    public string? ImageAlt { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Only toggles the should-truncate-text class. The inline ellipsis style on the text is
    /// applied whether or not this is set.
    /// </summary>
    [Parameter]
    public bool TruncateText { get; set; } = true;

    private string DerivedClass
    {
        get
        {
            // Example: Class "x", a non-blank ImageSrc, no bound CancelAction and TruncateText
            // true give "brirobex-tag x has-left-content should-truncate-text".
            return new CssBuilder("brirobex-tag")
                .AddClass(Class)
                .AddClass("has-left-content", !string.IsNullOrWhiteSpace(ImageSrc))
                .AddClass("has-right-content", CancelAction.HasDelegate)
                .AddClass("should-truncate-text", TruncateText)
                .Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", DerivedClass);
        builder.AddAttribute(2, "style", Style);
        // The valueless attribute lets the rules in this component's scoped stylesheet match the
        // element.
        builder.AddAttribute(3, "b-rm4go3tpvr");

        // A whitespace-only ImageSrc counts as absent here, as it does in the has-left-content
        // test, so the class and the img element always agree.
        if (!string.IsNullOrWhiteSpace(ImageSrc))
        {
            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "src", ImageSrc);
            builder.AddAttribute(6, "alt", ImageAlt);
            builder.AddAttribute(7, "class", "brirobex-tag-img");
            builder.AddAttribute(8, "b-rm4go3tpvr");
            builder.CloseElement();
        }

        builder.OpenComponent<BrirobexText>(9);
        builder.AddAttribute(10, "Weight", Weight);
        builder.AddAttribute(11, "Color", (FontColor?)FontColor.Gray700);
        builder.AddAttribute(12, "Style", "text-overflow: ellipsis;overflow: hidden;");
        // Text is passed as child content, so a null Text still renders the BrirobexText element,
        // just with nothing inside it.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(14, Text)));
        builder.CloseComponent();

        if (CancelAction.HasDelegate)
        {
            builder.OpenComponent<MudIconButton>(15);
            builder.AddAttribute(16, nameof(MudIconButton.Size), Size.Small);
            builder.AddAttribute(17, nameof(MudIconButton.Icon), "icon-x-close");
            // Wraps the parameterless CancelAction in a MouseEventArgs callback tied to this
            // component, which is the form OnClick takes.
            builder.AddAttribute(18, nameof(MudIconButton.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, CancelAction));
            builder.AddAttribute(19, nameof(MudIconButton.Disabled), Disabled);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
