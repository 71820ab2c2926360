/*
 * Calls a supplied async delegate whenever the JavaScript module reports that the browser can
 * interact with the user. Init(callback) loads the module, registers this object as the listener
 * and stores the callback. DisposeAsync removes the listener, then releases the module and the
 * object reference.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{

    /// <summary>
    /// This dependency informs the JS owner when the browser is able to interact with the user
    /// </summary>
    public class ListenForInteractionWrapper : AbstractInteropWrapper, IAsyncDisposable
    {
        private DotNetObjectReference<ListenForInteractionWrapper>? _objRef;

        private Func<Task>? _callback;

        public ListenForInteractionWrapper(IJSRuntime js) : base(js, "listenForInteraction")
        {
        }

        /// <exclamation>Don't use the parameter-less Init</exclamation>
        public override Task Init()
        {
            // A callback is required, so the base parameterless Init is blocked.
            throw new NotSupportedException("Please use the other Init method");
        }

        public async Task Init(Func<Task> callback)
        {
            // The module must be loaded before the listener can be registered through it.
            await InitJsModule();

            _objRef = DotNetObjectReference.Create(this);
            await JsModule.InvokeVoidAsync("addListenerForInteraction", _objRef);

            _callback = callback;
        }

        public override async ValueTask DisposeAsync()
        {
            // A TaskCanceledException during any of these teardown steps is swallowed, so disposal
            // does not throw for it.
            try
            {
                // The listener is removed first, because removing it needs the module that is
                // disposed next.
                await JsModule.InvokeVoidAsync("removeListenerForInteraction");

                if (JsModule != null)
                {
                    await JsModule.DisposeAsync();
                }

                _objRef?.Dispose();
            }
            catch (TaskCanceledException)
            {
            }
        }

        [JSInvokable("Callback")]
        public async Task Callback()
        {
            // This relies on Init(callback) having stored the delegate.
            await _callback!.Invoke();
        }
    }
}
