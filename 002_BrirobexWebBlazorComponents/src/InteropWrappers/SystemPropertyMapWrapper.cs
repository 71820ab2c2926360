/*
 * Starts a property map in JavaScript and raises OnMapDataLoaded when JavaScript calls
 * MapDataLoaded. Init loads the module, creates a reference to this object, and passes it with an
 * API path to initializeMap. Set OnMapDataLoaded before Init so the callback is in place when that
 * call arrives.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class SystemPropertyMapWrapper : AbstractInteropWrapper
    {
        private DotNetObjectReference<SystemPropertyMapWrapper> _objectReference;

        public Action OnMapDataLoaded { get; set; }

        public SystemPropertyMapWrapper(IJSRuntime jsRuntime) : base(jsRuntime, "systemPropertyMap", "js", false)
        {
        }

        public override async Task Init()
        {
            await base.Init();

            _objectReference = DotNetObjectReference.Create(this);

            await JsModule.InvokeVoidAsync("initializeMap", _objectReference, "/api/system-maintenance/property-map");
        }

        [JSInvokable]
        public void MapDataLoaded()
        {
            OnMapDataLoaded?.Invoke();
        }
    }
}
