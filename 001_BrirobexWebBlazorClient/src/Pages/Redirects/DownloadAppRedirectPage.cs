/*
 * Serves the download-app routes behind a splash screen. On initialisation it detects the device
 * type and records a page view with the referrer through JS interop wrappers. It then logs the
 * visit and passes the device type to the navigation helper, which redirects to the download
 * target. When the link carries both a pre-user id and an auth code, they are bundled into
 * set-password details that the helper also receives.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Account;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/download-app")]
[Route("/DownloadApp")]
public class DownloadAppRedirectPage : ComponentBase
{
        [Inject]
        private NavigationManager NavManager { get; set; } = null!;

        [Inject]
        private ISettings Settings { get; set; } = null!;

        [Inject]
        private IJSRuntime JsRuntime { get; set; } = null!;

        [Inject]
        private INavigationHelper NavigationHelper { get; set; } = null!;

        [Parameter]
        [SupplyParameterFromQuery(Name = "referrer")]
        public string? Referrer { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "preUserId")]
        public long? PreUserId { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "auth")]
        public string? PreUserSetPasswordAuthCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexSplashScreen>(0);
            builder.CloseComponent();
        }
        
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            var getDeviceTypeWrapper = new GetDeviceTypeWrapper(JsRuntime);
            await getDeviceTypeWrapper.Init();
            var userDeviceType = await getDeviceTypeWrapper.GetDeviceType();

            var segmentAnalyticsWrapper = new SegmentAnalyticsWrapper(JsRuntime, Settings.SegmentWriteKey);
            // Each wrapper is initialised before its first call; the device type is resolved first
            // so it is ready for logging.
            await segmentAnalyticsWrapper.Init();

            await segmentAnalyticsWrapper.SendPage("DownloadApp", Referrer);

            // Blank or whitespace referrers use the log template that has no referrer field.
            if (string.IsNullOrWhiteSpace(Referrer))
            {
                Log.Information("Download app visited with device type {UserDeviceType}", userDeviceType);
            }
            else
            {
                Log.Information("Download app visited with device type {UserDeviceType} and referrer {Referrer}", userDeviceType, Referrer);
            }

            SetPasswordDto? setPasswordDto = null;
            // Both values are required: with preUserId=7 and auth missing or blank, setPasswordDto
            // stays null and the helper gets no set-password details.
            if(PreUserId.HasValue && !string.IsNullOrWhiteSpace(PreUserSetPasswordAuthCode))
            {
                setPasswordDto = new SetPasswordDto
                {
                    PreUserId = PreUserId.Value,
                    AuthCode = PreUserSetPasswordAuthCode
                };
            }

            NavigationHelper.DownloadAppRedirectFromDeviceType(NavManager, Settings, userDeviceType, setPasswordDto);
        }        
}
