namespace Brirobex.WebBlazor.Components.InteropWrappers;

public interface IInteropWrapper
{
    /// <summary>
    ///     Called after DOM has rendered. Will initalise the app with JS Runtime.
    /// </summary>
    Task Init();
}
