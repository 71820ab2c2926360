/*
 * Keeps a flag for whether the viewport width is below a threshold. The constructor takes the
 * threshold as a string plus a callback. Init passes a reference to this object and the threshold
 * to subscribeToResizeEvent. Each JavaScript call to UpdateIsViewportWidthBelowThreshold stores
 * the flag and hands it to the callback.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class ViewportSizeCheckingWrapper : AbstractInteropWrapper
    {
        private bool _isViewportWidthBelowThreshold = false;
        private readonly string _threshold;
        private readonly Action<bool> _viewportWidthChangeCallback;

        public ViewportSizeCheckingWrapper(IJSRuntime js, string threshold, Action<bool> viewportWidthChangeCallback) : base(js, "viewportSizeChecking", "js", false)
        {
            _threshold = threshold;
            _viewportWidthChangeCallback = viewportWidthChangeCallback;
        }

        public override async Task Init()
        {
            await base.Init();

            await JsModule.InvokeVoidAsync("subscribeToResizeEvent", DotNetObjectReference.Create(this), _threshold);
        }

        [JSInvokable]
        public void UpdateIsViewportWidthBelowThreshold(bool isViewportWidthBelowThreshold)
        {
            _isViewportWidthBelowThreshold = isViewportWidthBelowThreshold;
            // The callback is invoked without a null check, so the constructor must receive a
            // non-null one.
            _viewportWidthChangeCallback(_isViewportWidthBelowThreshold);
        }

    }
}
