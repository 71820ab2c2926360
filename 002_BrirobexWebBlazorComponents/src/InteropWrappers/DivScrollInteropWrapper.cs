/*
 * Runs a caller's async action when an element is scrolled to its bottom. Actions are stored by
 * element id, and JavaScript calls ScrolledToBottom with that id.
 */
using Microsoft.JSInterop;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

/// <inheritdoc />
public class DivScrollInteropWrapper : AbstractInteropWrapper
{
    private readonly Dictionary<string, Func<Task>> _triggers = new();
    
    public DivScrollInteropWrapper(IJSRuntime js) : base(js, "divScroll")
    {}

    public async Task ListenForScrollToBottom(string elementId, Func<Task> onTriggerAction)
    {
        // A repeated id replaces its earlier action.
        _triggers[elementId] = onTriggerAction;
        await JsModule.InvokeVoidAsync("listenForScrollToBottom", elementId, DotNetObjectReference.Create(this));
    }

    [JSInvokable]
    public async Task ScrolledToBottom(string elementId)
    {
        var action = _triggers[elementId];

        if (action is not null)
        {
            await action();
        }
    }
}
