/*
 * Wraps a MudButton for nav widgets. The caller's icon, link, click callback, button type and any
 * extra attributes are passed through, and the caller's ChildContent becomes the button label. The
 * link target is recomputed from Href on each render.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using ButtonType = MudBlazor.ButtonType;

namespace Brirobex.WebBlazor.Components.Nav.Widgets;

public class WidgetButton : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public string Icon { get; set; }
    [Parameter]
    public string Href { get; set; }
    [Parameter]
    public EventCallback OnClick { get; set; }
    [Parameter]
    public ButtonType ButtonType { get; set; }

    /// <summary>
    /// A link opens in the same tab only when it starts with NavigationManager.BaseUri or '/'. So
    /// "/settings" gives "_self", while "settings" or a null or blank Href gives "_blank".
    /// </summary>
    private string Target
    {
        get
        {
            if (string.IsNullOrWhiteSpace(Href) || (!Href.StartsWith(NavigationManager.BaseUri) && !Href.StartsWith('/')))
            {
                return "_blank";
            }

            return "_self";
        }
    }

    [Inject]
    private NavigationManager NavigationManager { get; set; }
    /// <summary>
    /// Catches any attribute the caller passes that matches no declared parameter, such as the Id
    /// set by InTrialWidget, and forwards it to MudButton.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; } = new ();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "b-tuj7h4gfy4");
        builder.OpenComponent<MudButton>((2));
        builder.AddComponentParameter((3), "StartIcon", Icon);
        builder.AddComponentParameter((4), "EndIcon", ("<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M22,12c0-5.52-4.48-10-10-10S2,6.48,2,12c0,5.52,4.48,10,10,10S22,17.52,22,12z M12,13l-4,0v-2l4,0V8l4,4l-4,4V13z\"/></g>"));        builder.AddComponentParameter((5), "Class", ("widget-btn"));
        builder.AddComponentParameter((6), "ButtonType", (ButtonType));
        builder.AddComponentParameter((7), "Href", (Href));
        // The parameterless OnClick is rewrapped as an EventCallback<MouseEventArgs>, which is the
        // type MudButton's OnClick parameter takes.
        builder.AddComponentParameter((8), "OnClick", (EventCallback.Factory.Create<MouseEventArgs>(this, OnClick)));
        builder.AddComponentParameter((9), "Target", (Target));
        builder.AddComponentParameter((10), "UserAttributes", (UserAttributes));
        builder.AddAttribute((11), "ChildContent", (RenderFragment)(builder2 =>
        {
            builder2.AddContent((12), ChildContent);
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
