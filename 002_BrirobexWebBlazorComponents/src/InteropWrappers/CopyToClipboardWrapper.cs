/*
 * Copies text through a JavaScript module that reports completion back. Init registers this
 * instance with the module, and CopyToClipboard sends the text. The module's call to
 * CopyToClipboardFinished then raises OnCopyToClipboardFinish if it is set.
 */
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class CopyToClipboardWrapper : AbstractInteropWrapper
{
    private DotNetObjectReference<CopyToClipboardWrapper> _objectReference;

    public Action? OnCopyToClipboardFinish { get; set; }

    public CopyToClipboardWrapper(IJSRuntime js) : base(js, "copyToClipboard")
    {
    }

    public override async Task Init()
    {
        await base.Init();
        _objectReference = DotNetObjectReference.Create(this);
        await JsModule.InvokeVoidAsync("initCopyToClipboard", _objectReference);
    }

    public async Task CopyToClipboard(string kioskUrl)
    {
        await JsModule.InvokeVoidAsync("copyToClipboard", kioskUrl);
    }

    [JSInvokable]
    public void CopyToClipboardFinished()
    {
        OnCopyToClipboardFinish?.Invoke();
    }
}
