using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Buttons;

/// <summary>
/// A card that works as a button: the whole card takes the click, and Selected marks it as the
/// chosen one. Other attributes, such as style, pass through to the card.
/// </summary>
public class ButtonCard : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public bool Selected { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; }

    private string DerivedClass => new CssBuilder("button-card")
        .AddClass("is-clickable", OnClick.HasDelegate)
        .AddClass("is-selected", Selected)
        .AddClass(Class)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, UserAttributes);
        builder.AddAttribute(2, "class", DerivedClass);
        builder.AddAttribute(3, "onclick", OnClick);
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
