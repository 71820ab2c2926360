/*
 * Raises OnKioskButtonTapped whenever JavaScript reports a tap on an element registered through
 * ListenOnElement.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class KioskButtonInteropWrapper : AbstractInteropWrapper
    {
        public event EventHandler OnKioskButtonTapped;

        public KioskButtonInteropWrapper(IJSRuntime js) : base(js, "kioskButton")
        {
        }

        public async Task ListenOnElement(string elementId)
        {
            // Each call creates a new reference and hands it to JS, which calls ElementTapped on
            // this instance for that element.
            var reference = DotNetObjectReference.Create(this);
            await JsModule.InvokeVoidAsync("listenOnElement", elementId, reference);
        }

        [JSInvokable]
        public void ElementTapped()
        {
            OnKioskButtonTapped?.Invoke(this, EventArgs.Empty);
        }
    }
}
