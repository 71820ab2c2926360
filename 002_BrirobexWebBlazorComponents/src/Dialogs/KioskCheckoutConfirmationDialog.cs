/*
 * Shows a kiosk confirmation dialog inside a BaseDialog that lists the users about to be checked
 * out and offers Cancel and Check Out buttons. The parent owns visibility: IsVisible comes in as a
 * parameter, and changes go back through IsVisibleChanged. Clicking Check Out raises
 * OnCheckOutClicked and turns on a loading state that disables both buttons. That state is cleared
 * only when the IsVisible setter sees the dialog being shown again. UsersToCheckOut must be set
 * before the dialog renders, because the body enumerates it.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class KioskCheckoutConfirmationDialog : ComponentBase
{
    /// <summary>
    /// Enumerated on every render to print one bold line per user from its ToString(). A null list
    /// would throw in the render loop, while an empty list renders only the prompt and the buttons.
    /// </summary>
    [Parameter]
    public List<CheckOutListUserModel> UsersToCheckOut { get; set; }

    /// <summary>
    /// Raised after the loading state is turned on. The loading state then stays on until IsVisible
    /// goes false and later true again.
    /// </summary>
    [Parameter]
    public EventCallback<bool> OnCheckOutClicked { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    private bool _isVisible;

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            // Skipping equal values means a parent re-render that passes true again during a
            // checkout leaves the loading flag alone, so the buttons are not re-enabled.
            if (_isVisible == value)
            {
                return;
            }

            _isVisible = value;

            // Only the false-to-true change clears the loading flag, so a dialog reopened after an
            // earlier checkout starts with both buttons enabled.
            if (_isVisible)
            {
                _loadingCheckout = false;
            }
        }
    }

    private bool _loadingCheckout = false;

    /// <summary>
    /// Turns on the loading state before awaiting the parent, so any render during or after the
    /// parent's work disables both buttons and passes Loading to BaseDialog. This blocks a second
    /// click while the checkout runs.
    /// </summary>
    private async Task CheckOutButtonClicked()
    {
        _loadingCheckout = true;
        await OnCheckOutClicked.InvokeAsync();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddComponentParameter(1, nameof(BaseDialog.IsVisible), IsVisible);
        // The parent's IsVisibleChanged is passed straight through. A visibility change raised by
        // BaseDialog therefore reaches the parent without updating _isVisible here; the local
        // value changes only when the parent passes IsVisible back.
        builder.AddComponentParameter(2, nameof(BaseDialog.IsVisibleChanged), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, nameof(BaseDialog.Heading), Resource.ConfirmCheckOut);
        builder.AddComponentParameter(4, nameof(BaseDialog.Loading), _loadingCheckout);
        builder.AddComponentParameter(5, nameof(BaseDialog.HeaderStyle), "padding-left: 2rem; padding-top: 1.2rem; font-weight: 900; padding-right: 1rem");
        builder.AddComponentParameter(6, nameof(BaseDialog.IsKioskDialog), true);
        builder.AddComponentParameter(7, nameof(BaseDialog.CardStyle), "width: 90vw; max-width: 600px;");
        builder.AddComponentParameter(8, nameof(BaseDialog.Closeable), false);
        builder.AddAttribute(9, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(10, "div");
            __builder2.AddAttribute(11, "class", "d-flex flex-column gap-2 px-8 pb-8");
            __builder2.OpenComponent<BrirobexText>(12);
            __builder2.AddComponentParameter(13, "Class", (object)"mb-3");
            __builder2.AddComponentParameter(14, "Size", (object)Brirobex.WebShared.Enums.FontSize.Large);
            __builder2.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(16, Resource.AreYouSureYouWantToCheckOut);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(17, "\r\n            ");
            __builder2.OpenElement(18, "div");
            __builder2.AddAttribute(19, "class", "d-flex flex-column gap-2 mb-5");
            __builder2.AddAttribute(20, "style", "overflow-y: auto;");
            // Sequence numbers 21 to 25 repeat for each user. Blazor's diffing allows this because
            // sequence numbers mark the position in the source, not the item.
            foreach (var user in UsersToCheckOut)
            {
                __builder2.OpenComponent<BrirobexText>(21);
                __builder2.AddComponentParameter(22, "Weight", (object)Brirobex.WebShared.Enums.FontWeight.Bold);
                __builder2.AddComponentParameter(23, "Size", (object)Brirobex.WebShared.Enums.FontSize.Large);
                __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(25, user.ToString());
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.CloseElement();
            __builder2.AddMarkupContent(26, "\r\n            ");
            __builder2.OpenElement(27, "div");
            __builder2.AddAttribute(28, "class", "d-flex w100 gap-3");
            __builder2.OpenComponent<KioskButton>(29);
            __builder2.AddComponentParameter(30, nameof(KioskButton.Disabled), _loadingCheckout);
            // Cancel sets the local property and invokes IsVisibleChanged, so the parent is told
            // through this path.
            __builder2.AddComponentParameter(31, nameof(KioskButton.OnClicked), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async (_) =>
            {
                // Updating the local value first means this component's own next render already
                // passes false to BaseDialog, even before the parent re-renders.
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
            }
            ));
            __builder2.AddComponentParameter(32, nameof(KioskButton.Text), Resource.Cancel);
            __builder2.AddComponentParameter(33, nameof(KioskButton.Color), MudBlazor.Color.Default);
            __builder2.AddComponentParameter(34, nameof(KioskButton.FontColor), Brirobex.WebShared.Enums.FontColor.HighlightWhite);
            __builder2.AddComponentParameter(35, "Class", "w100");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(36, "\r\n                ");
            __builder2.OpenComponent<KioskButton>(37);
            __builder2.AddComponentParameter(38, nameof(KioskButton.OnClicked), Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CheckOutButtonClicked));
            // Uses the same flag as Cancel, so once checkout starts neither button can be pressed
            // until the dialog is reopened.
            __builder2.AddComponentParameter(39, nameof(KioskButton.Disabled), _loadingCheckout);
            __builder2.AddComponentParameter(40, nameof(KioskButton.Text), Resource.CheckOut);
            __builder2.AddComponentParameter(41, nameof(KioskButton.FontColor), Brirobex.WebShared.Enums.FontColor.White);
            __builder2.AddComponentParameter(42, nameof(KioskButton.Color), MudBlazor.Color.Primary);
            __builder2.AddComponentParameter(43, "Class", "w100");
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        builder.CloseComponent();
    }
}
