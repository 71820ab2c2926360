/*
 * Sends page, track and identify calls to an analytics script through the segmentAnalytics module.
 * Init extends the base start-up by passing the write key to SetupAnalytics, so the key is
 * configured before any Send method runs, provided Init is awaited first.
 */
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class SegmentAnalyticsWrapper : AbstractInteropWrapper
    {
        private readonly string _segmentWriteApiKey;

        public SegmentAnalyticsWrapper(IJSRuntime js, string segmentWriteApiKey) : base(js, "segmentAnalytics", "js", false)
        {
            _segmentWriteApiKey = segmentWriteApiKey;
        }

        public override async Task Init()
        {
            await base.Init();
            await SetupAnalytics();
        }

        private async Task SetupAnalytics()
        {
            await JsModule.InvokeVoidAsync("SetupAnalytics", _segmentWriteApiKey);
        }

        /// <summary>
        /// Both arguments may be left null, and they are forwarded unchanged.
        /// </summary>
        public async Task SendPage(string pageName = null, string referrer = null)
        {
            await JsModule.InvokeVoidAsync("SendPage", pageName, referrer);
        }

        /// <summary>
        /// The properties are passed as a string-to-string dictionary without conversion, as they
        /// are in SendIdentify.
        /// </summary>
        public async Task SendTrack(string eventName, Dictionary<string, string> properties)
        {
            await JsModule.InvokeVoidAsync("SendTrack", eventName, properties);
        }

        public async Task SendIdentify(string userId, Dictionary<string, string> properties)
        {
            await JsModule.InvokeVoidAsync("SendIdentify", userId, properties);
        }

        public async Task ClearIdentifiedUser()
        {
            await JsModule.InvokeVoidAsync("ClearIdentifiedUser");
        }
    }
}
