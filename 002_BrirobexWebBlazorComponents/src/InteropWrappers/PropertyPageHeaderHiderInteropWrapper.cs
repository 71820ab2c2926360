/*
 * Lets a page react when a header is hidden or shown. Setup runs Init, stores the callback, and
 * then gives JavaScript a reference to this object so it can call ChangeFarmHeaderVisibility. The
 * callback is stored first, so calls arriving right after setup reach it. TearDown calls the
 * module's tearDown.
 */
using System;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class PropertyPageHeaderHiderInteropWrapper : AbstractInteropWrapper
{
    private Action<bool> _onIsHiddenChanged;

    public PropertyPageHeaderHiderInteropWrapper(IJSRuntime js) : base(js, "headerHider", "js", false)
    {
    }

    public async Task Setup(Action<bool> onIsHiddenChangedAction)
    {
        await Init();

        _onIsHiddenChanged = onIsHiddenChangedAction;

        await JsModule.InvokeVoidAsync("setup", DotNetObjectReference.Create(this));
    }

    public async Task TearDown()
    {
        await JsModule.InvokeVoidAsync("tearDown");
    }

    [JSInvokable]
    public void ChangeFarmHeaderVisibility(bool isHidden)
    {
        _onIsHiddenChanged?.Invoke(isHidden);
    }
}
