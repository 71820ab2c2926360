/*
 * Loads one JavaScript module through the runtime's "import" and exposes it to subclasses as
 * JsModule. Subclass methods call JsModule without a null check, so Init must be awaited before
 * them. DisposeAsync releases the module if it was imported.
 */
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public abstract class AbstractInteropWrapper : IInteropWrapper, IAsyncDisposable
{
    #region Properties

    protected IJSObjectReference JsModule { get; private set; }

    private readonly IJSRuntime _js;
    private readonly string _jsFileName;
    private readonly string _jsFolder;
    private readonly bool _isExternalFile;

    #endregion

    #region Public Methods

    protected AbstractInteropWrapper(IJSRuntime js, string fileName, string folder = "js", bool isExternalFile = false)
    {
        _js = js;
        _jsFileName = fileName;
        _jsFolder = folder;
        _isExternalFile = isExternalFile;
    }

    public virtual async Task Init()
    {
        await InitJsModule();
    }

    #endregion

    #region Initialization

    protected async Task InitJsModule()
    {
        // Imports at most once; later calls keep the existing reference.
        if (JsModule == null)
        {
            var assemblyName = GetType().Assembly.GetName().Name;
            // The bundled path uses the runtime type's assembly. With fileName "blurElement" and
            // the default folder, it gives "./_content/{assembly}/js/blurElement.js". External
            // names are passed as they are, with no ".js" added.
            if (_isExternalFile)
            {
                JsModule = await _js.InvokeAsync<IJSObjectReference>("import", _jsFileName);
            }
            else
            {
                JsModule = await _js.InvokeAsync<IJSObjectReference>("import", $"./_content/{assemblyName}/{_jsFolder}/{_jsFileName}.js");
            }
        }
    }

    public virtual async ValueTask DisposeAsync()
    {
        if (JsModule != null)
        {
            await JsModule.DisposeAsync();
        }
        GC.SuppressFinalize(this);
    }

    #endregion
}
