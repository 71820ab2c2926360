/*
 * Shows a modal card over a darkened, blurred full-screen overlay and lets the parent hide it
 * through a two-way IsVisible binding. The overlay's visibility follows IsVisible. A click on the
 * backdrop and a click on the header's close control both go to Close, which acts only when
 * Closeable is true. The card stops click propagation, so clicks inside it never reach the
 * overlay.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Dialogs;

// Usage:
// <BaseDialog IsVisible="@IsVisible" CardStyle="height: auto;">
//     <Body>
//         <p>Dialog summary.</p>
//     </Body>
// </BaseDialog>

public class BaseDialog : ComponentBase
{
    /// <summary>
    /// Backing field for IsVisible, so the setter can compare against the previous value before
    /// raising IsVisibleChanged.
    /// </summary>
    private bool _isVisible;

    [Parameter]
    public bool IsKioskDialog { get; set; }

    [Parameter] public RenderFragment Body { get; set; }

    [Parameter] public string CardStyle { get; set; }

    [Parameter] public string Heading { get; set; }

    [Parameter] public string HeaderStyle { get; set; }

    [Parameter] public bool Loading { get; set; }

    [Parameter] public bool Closeable { get; set; } = true;

    [Parameter] public int ZIndex { get; set; } = 500;

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            // Returning early on an equal value means a parent that passes the same value back
            // through the binding raises no further change notification.
            if (_isVisible == value) return;
            _isVisible = value;
            // The callback is started and not awaited, since a property setter cannot await. The
            // setter runs when the parent assigns the parameter and when Close writes false, so
            // both paths notify on a real change.
            _ = IsVisibleChanged.InvokeAsync(value);
        }
    }

    public void Close()
    {
        // With Closeable false, a call to Close leaves visibility as it is.
        if (Closeable)
        {
            IsVisible = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "popup-container");

        builder.OpenComponent<MudOverlay>(2);
        builder.AddComponentParameter(3, "Visible", IsVisible);
        builder.AddComponentParameter(4, "DarkBackground", true);
        // When Closeable is false the callback is built from a null Action, so clicking the
        // backdrop does nothing.
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Closeable ? Close : (Action)null));
        builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(8px);");
        builder.AddComponentParameter(7, "ZIndex", ZIndex);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<MudCard>(9);
            overlay.AddComponentParameter(10, "Class", "base-dialog");
            overlay.AddComponentParameter(11, "Style", CardStyle);
            // Keeps clicks inside the card from bubbling to the overlay, whose OnClick would
            // otherwise close the dialog on every click within it.
            overlay.AddEventStopPropagationAttribute(12, "onclick", true);
            overlay.AddComponentParameter(13, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<DialogHeader>(14);
                card.AddComponentParameter(15, "Loading", Loading);
                card.AddComponentParameter(16, "Heading", Heading);
                // Uses the same Closeable rule as the backdrop, so the header close control and
                // the overlay behave alike.
                card.AddComponentParameter(17, "OnClose", EventCallback.Factory.Create<MouseEventArgs>(this, Closeable ? Close : (Action)null));
                card.AddComponentParameter(18, "Style", HeaderStyle);
                card.AddComponentParameter(19, "IsKioskDialog", IsKioskDialog);
                card.CloseComponent();

                card.AddContent(20, Body);
            }));
            overlay.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
