/*
 * Shows the kiosk home page for one property and auth code, and keeps it in step with the server
 * version and kiosk settings. On first load it locks the page, marks the kiosk service as
 * initialised and starts a fresh user being created. It then runs the version and content check.
 * Only if that check passes does it load the property name and start a timer that repeats the
 * check every fifteen minutes. Dispose detaches the timer handler and disposes the timer.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Timer = System.Timers.Timer;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Layout(typeof(EmptyAnonymousLayout))]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}")]
    public partial class KioskHomePage : IDisposable
    {
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IKioskContentService KioskContentService { get; set; } = null!;
        [Inject] private IKioskService KioskService { get; set; } = null!;
        private readonly Timer _checkVersionTimer = new Timer();
        [Parameter] public long PropertyId { get; set; }
        [Parameter] public string AuthCode { get; set; } = null!;
        private bool _qrVisible = false;
        private bool _featureLockedDialogVisible = false;
        private bool _isLocked = false;
        private string _propertyName = null!;

        protected override async Task OnInitializedAsync()
        {
            // The page starts locked, and only an enabled kiosk feature unlocks it in
            // CheckVersionAndContent.
            _isLocked = true;
            KioskService.IsPageInitialized = true;
            KioskService.CurrentlyCreatingUser = new PreUserModel();
            // A failed version check returns early, so the property name stays unset and no timer
            // starts.
            if (!await CheckVersionAndContent()) return;
            var kioskPropertyName = await KioskContentService.GetCurrentPropertyName(PropertyId.ToString(), AuthCode);
            _propertyName = kioskPropertyName;
            StartCheckVersionTimer();
        }

        /// <summary>
        /// Returns false only when the version check fails. A disabled feature still returns true,
        /// with the page locked and the dialog shown.
        /// </summary>
        private async Task<bool> CheckVersionAndContent()
        {
            var isVersionCorrect = await KioskContentService.CheckVersionAndContent(PropertyId, AuthCode, NavigationManager, KioskService.IsCheckInLink);
            if (!isVersionCorrect) return false;
            var state = await KioskContentService.GetKioskFlowState(PropertyId.ToString(), AuthCode);
            if (state.KioskFeatureEnabled)
            {
                var showQr = await KioskContentService.ShowQr(PropertyId.ToString(), AuthCode);
                _qrVisible = showQr;
                _isLocked = false;
            }
            else
            {
                _featureLockedDialogVisible = true;
            }
            // Redraws once the flow-state and QR lookups are in, so a timer tick shows them too.
            await InvokeAsync(StateHasChanged);
            return true;
        }

        private void StartCheckVersionTimer()
        {
            // Detaching before attaching keeps a single handler if this method runs more than
            // once.
            _checkVersionTimer.Elapsed -= CheckVersionAndContentFireAndForget;
            _checkVersionTimer.Elapsed += CheckVersionAndContentFireAndForget;

            // Set the interval (15 minutes in milliseconds)
            _checkVersionTimer.Interval = TimeSpan.FromMinutes(15).TotalMilliseconds;

            // Indicate that the timer should reset itself
            _checkVersionTimer.AutoReset = true;

            // Start the timer
            _checkVersionTimer.Start();
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the check is started without awaiting and runs
        /// apart from the timer.
        /// </summary>
        private void CheckVersionAndContentFireAndForget(object? sender, System.Timers.ElapsedEventArgs elapsedEventArgs) =>
            CheckVersionAndContent().FireForgetSafely();

        public void Dispose()
        {
            // Detaches the handler before disposing, so the check is not started again from this
            // page.
            _checkVersionTimer.Elapsed -= CheckVersionAndContentFireAndForget;
            _checkVersionTimer.Dispose();
        }
    }
}
