/*
 * Lets .NET code register named async handlers that JavaScript can trigger. SetupCallBack stores a
 * handler and gives the JS module a reference to this object. JS later calls JsCallBack with the
 * name and a string payload, which is routed to the stored handler. Init must run before
 * SetupCallBack so that the object reference exists when it is sent.
 */
#nullable enable
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public sealed class JsCallbackWrapper : AbstractInteropWrapper
    {
        public delegate Task CallbackFunction(string data);

        private DotNetObjectReference<JsCallbackWrapper>? _objectReference;

        private readonly Dictionary<string, CallbackFunction> _callbacks = new();

        public JsCallbackWrapper(IJSRuntime js) : base(js, "callback", "js")
        {
        }

        public override async Task Init()
        {
            await InitJsModule();
            _objectReference = DotNetObjectReference.Create(this);
        }

        public override async ValueTask DisposeAsync()
        {
            // Disposing the reference stops JavaScript from invoking methods on this instance
            // before the module is released.
            _objectReference?.Dispose();
            await base.DisposeAsync();
        }

        public async Task SetupCallBack(CallbackFunction callBackFunction, string callbackName)
        {
            // Registering an existing name again replaces the earlier handler.
            _callbacks[callbackName] = callBackFunction;
            await JsModule.InvokeVoidAsync("setupCallback", _objectReference, callbackName);
        }

        [JSInvokable]
        public async Task JsCallBack(string callbackName, string serializedData)
        {
            // Unknown names are ignored rather than raising an error back to JavaScript.
            if (!_callbacks.TryGetValue(callbackName, out var callbackFunc))
            {
                return;
            }

            await callbackFunc(serializedData);
        }
    }
}
