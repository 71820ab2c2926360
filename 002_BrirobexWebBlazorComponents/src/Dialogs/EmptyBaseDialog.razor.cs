/*
 * Provides an empty dialog shell whose visibility is two-way bound through IsVisible and
 * IsVisibleChanged, with parameters for styling, z-order, loading state and closing behaviour.
 * Close and BackdropClicked both set IsVisible to false through its setter, so the parent is
 * notified of the change.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public partial class EmptyBaseDialog: ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public bool Loading { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public bool HasCloseIcon { get; set; } = true;

        [Parameter]
        public bool DisableClose { get; set; }

        [Parameter]
        public bool DisableBackdropClick { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public string ContentClass { get; set; }

        [Parameter]
        public bool MobileFullScreen { get; set; }

        [Parameter]
        public int ZIndex { get; set; } = 500;

        private bool _isVisible;

        [Parameter]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Returning early on an unchanged value keeps IsVisibleChanged from firing when a
                // parent passes back the same value, for example when it re-renders after handling
                // the callback.
                if (_isVisible == value)
                {
                    return;
                }
                _isVisible = value;
                IsVisibleChanged.InvokeAsync(value);
            }
        }

        private string OverlayClass => new CssBuilder()
            .AddClass("mobile-full-screen", MobileFullScreen)
            .Build();

        private void Close() => IsVisible = false;

        /// <summary>
        /// A backdrop click is ignored when either DisableBackdropClick or DisableClose is set.
        /// </summary>
        private void BackdropClicked()
        {
            if (DisableBackdropClick || DisableClose)
            {
                return;
            }

            Close();
        }
    }
}
