/*
 * Bridges a checkout script in both directions. Init imports the module and hands JavaScript a
 * reference to this instance, and OpenCheckout passes a DTO to the script. JavaScript then calls
 * back CheckoutSuccess or OpenCheckoutFailure, which forward to the optional handler properties.
 */
using Microsoft.JSInterop;
using Portable.Dtos.Subscription;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class ChargebeeInteropWrapper : AbstractInteropWrapper, IDisposable
{
    private DotNetObjectReference<ChargebeeInteropWrapper> _objectReference;

    public Func<string, Task>? OnCheckoutSuccess { get; set; }
    public Action? OnFailureToOpenCheckout { get; set; }

    public ChargebeeInteropWrapper(IJSRuntime js) : base(js, "chargebee")
    {
    }

    public override async Task Init()
    {
        await base.Init();
        _objectReference = DotNetObjectReference.Create(this);
        await JsModule.InvokeVoidAsync("initChargebee", _objectReference);
    }

    public async Task OpenCheckout(SubscriptionCheckoutDto subscriptionCheckout)
    {
        await JsModule.InvokeVoidAsync("openCheckout", subscriptionCheckout);
    }

    [JSInvokable]
    public void CheckoutSuccess(string checkoutId)
    {
        OnCheckoutSuccess?.Invoke(checkoutId);
    }

    [JSInvokable]
    public void OpenCheckoutFailure()
    {
        OnFailureToOpenCheckout?.Invoke();
    }

    /// <summary>
    /// Frees only the object reference; DisposeAsync releases the imported module separately.
    /// </summary>
    public void Dispose()
    {
        _objectReference?.Dispose();
    }
}
