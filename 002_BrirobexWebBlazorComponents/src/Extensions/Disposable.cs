/*
 * Runs a supplied callback whenever Dispose is called, turning any action into an IDisposable.
 */
namespace Brirobex.WebBlazor.Components.Extensions;

public class Disposable : IDisposable
{
    private Action _onDispose;

    public Disposable(Action onDispose)
    {
        _onDispose = onDispose;
    }

    public void Dispose()
    {
        _onDispose.Invoke();
    }
}
