/*
 * Renders one rule as a list item with a small icon, from a list whose first entry is the title
 * and whose second is either a link or a secondary line. When the second entry is non-empty and
 * the kiosk service reports IsCheckInLink, the title becomes clickable primary-coloured text that
 * opens the second entry in a new browser tab through JS interop. Otherwise the title and second
 * entry are shown stacked as plain text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Services.Kiosk;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class PropertyRuleListItem : ComponentBase
{
    /// <summary>
    /// Both index 0 and index 1 are read directly, so the list is expected to hold at least two
    /// entries.
    /// </summary>
    [Parameter] public List<string> Rule { get; set; }
    [Inject] private NavigationManager _navigationManager { get; set; }
    [Inject] private IJSRuntime _js { get; set; }
    [Inject] private IKioskService _kioskService { get; set; }
    /// <summary>
    /// Prefixes OpenLink leaves untouched; they are compared against a lowercased copy of the url.
    /// </summary>
    private static string[] _validSchemes = ["http", "https"];
    private static string _defaultScheme = "http";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "li");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "d-flex flex-row align-center py-2");
        builder.AddAttribute(3, "style", "column-gap: 1rem;");

        builder.OpenComponent<MudIcon>(4);
        builder.AddComponentParameter(5, "Class", "align-self-start mt-4");
        builder.AddComponentParameter(6, "Size", Size.Small);
        builder.AddComponentParameter(7, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>");
        builder.CloseComponent();

        // An empty second entry always takes the plain branch, even when IsCheckInLink is set, and
        // then shows an empty second line.
        if (Rule[1].Length > 0 && _kioskService.IsCheckInLink)
        {
            builder.OpenComponent<MudText>(8);
            builder.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLink));
            builder.AddComponentParameter(10, "Color", Color.Primary);
            builder.AddComponentParameter(11, "Typo", Typo.h5);
            builder.AddComponentParameter(12, "Style", "cursor: pointer;");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(14, Rule[0])));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex flex-column");

            builder.OpenComponent<MudText>(17);
            builder.AddComponentParameter(18, "Typo", Typo.h5);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, Rule[0])));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(22);
            builder.AddComponentParameter(23, "Typo", Typo.button);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Rule[1])));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task OpenLink()
    {
        // Trimmed so leading spaces cannot hide an existing scheme.
        var url = Rule[1].Trim();

        if (!_validSchemes.Any(scheme => url.ToLowerInvariant().StartsWith(scheme + "://")))
        {
            url = $"{_defaultScheme}://{url}";
        }
        // Calls the browser's window.open with target "_blank", so the link opens in a new tab or
        // window and the kiosk page stays loaded.
        await _js.InvokeVoidAsync("open", url, "_blank");
    }
}
