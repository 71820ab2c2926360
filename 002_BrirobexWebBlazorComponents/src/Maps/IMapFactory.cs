using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.Maps;
/// <summary>
/// Hands out a separate map for each JS runtime.
/// </summary>
public interface IMapFactory
{
    /// <summary>
    /// Create a new IMap instance
    /// </summary>
    /// <param name="js">JS runtime in the current thread</param>
    IMap CreateInstance(IJSRuntime js);
}
