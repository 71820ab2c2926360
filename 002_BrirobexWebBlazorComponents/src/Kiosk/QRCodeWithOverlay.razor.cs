/*
 * Shows a check-in QR code that, when pressed, opens an overlay on a dark background with a larger
 * copy of the same image; the overlay closes on its own after 45 seconds. The overlay image source
 * is copied at the moment of the press from the rendered QR code component, which is captured as a
 * reference. A one-shot timer restarts on each press. Its Elapsed handler runs off the render
 * thread, so opening and closing both queue a render through InvokeAsync. Dispose releases the
 * timer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class QRCodeWithOverlay : ComponentBase, IDisposable
    {
        [Parameter]
        public long PropertyId { get; set; }

        [Parameter]
        public string AuthCode { get; set; }

        /// <summary>
        /// Milliseconds, so 45000 is 45 seconds.
        /// </summary>
        private const double OverlayAutoCloseTimeout = 45000;

        /// <summary>
        /// Added as a valueless attribute to each element this component styles, so its scoped
        /// style rules match those elements.
        /// </summary>
        private const string CssScope = "b-8v91idjuy1";

        private readonly Timer _overlayAutoCloseTimer = new Timer();

        private CheckInLinkQrCode _qrCode;
        private bool _overlayOpen;

        // This is set on demand because otherwise you'd be waiting for two calls to API
        private string _qrCodeSrc;

        private string OverlayOpenClass => _overlayOpen
            ? "open"
            : "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, CssScope);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "Class", "qr-container");
            builder.AddAttribute(4, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, OpenOverlay));
            builder.AddAttribute(5, CssScope);

            builder.OpenComponent<CheckInLinkQrCode>(6);
            builder.AddComponentParameter(7, "Class", "qr-code");
            builder.AddComponentParameter(8, "FarmId", PropertyId);
            builder.AddComponentParameter(9, "AuthCode", AuthCode);
            // Captures the rendered child so OpenOverlay can read its QrCode value; the reference
            // is only set once a render has happened.
            builder.AddComponentReferenceCapture(10, qrCode => _qrCode = (CheckInLinkQrCode)qrCode);
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenComponent<Overlay>(12);
            builder.AddComponentParameter(13, "DarkBackground", true);
            builder.AddComponentParameter(14, "IsOpen", _overlayOpen);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(16, "img");
                content.AddAttribute(17, "alt", "QR-Code");
                content.AddAttribute(18, "src", _qrCodeSrc);
                content.AddAttribute(19, "class", "overlay-image");
                content.AddAttribute(20, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void OpenOverlay()
        {
            // Stopping before starting restarts the full 45 seconds, e.g. a second press at 40
            // seconds keeps the overlay open until 85 seconds.
            _overlayAutoCloseTimer.Stop();

            _qrCodeSrc = _qrCode.QrCode;

            _overlayOpen = true;

            _overlayAutoCloseTimer.Start();

            InvokeAsync(StateHasChanged);
        }

        private void CloseOverlay()
        {
            _overlayAutoCloseTimer.Stop();

            _overlayOpen = false;

            InvokeAsync(StateHasChanged);
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            _overlayAutoCloseTimer.Interval = OverlayAutoCloseTimeout;
            // With AutoReset false the timer fires once per Start rather than every 45 seconds.
            _overlayAutoCloseTimer.AutoReset = false;
            _overlayAutoCloseTimer.Elapsed += (_, _) =>
            {
                CloseOverlay();
            };
        }

        public void Dispose()
        {
            _overlayAutoCloseTimer?.Dispose();
        }
    }
}
