/*
 * Map factory that returns a new OldMapBoxInteropWrapper over the given IJSRuntime on every call.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using InteropWrappers;
    using Microsoft.JSInterop;

    public class MapBoxMapFactory : IMapFactory
    {
        public IMap CreateInstance(IJSRuntime js)
        {
            return new OldMapBoxInteropWrapper(js);
        }
    }
}
