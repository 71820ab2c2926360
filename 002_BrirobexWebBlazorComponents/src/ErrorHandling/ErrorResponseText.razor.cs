/*
 * Shows an error message in red, or nothing when the message is null, empty or whitespace. Callers
 * hold a reference to the component and push text in through its three public methods. Each method
 * stores the message and queues a re-render through InvokeAsync, so the render runs on the
 * component's dispatcher whichever thread calls it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class ErrorResponseText : ComponentBase
{
    private string _errorMessage;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrWhiteSpace(_errorMessage))
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.OpenComponent<MudText>(1);
        builder.AddComponentParameter(2, "Class", "dont-expand-parent-width");
        builder.AddComponentParameter(3, "Color", Color.Error);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, _errorMessage)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    public void SetErrorMessage(BaseResponse response)
    {
        // Reset first so that a response without error codes clears the previous message instead
        // of leaving it shown.
        _errorMessage = "";

        if (response.ErrorCodes.Any())
        {
            _errorMessage = GenerateCombinedErrorString(response);
        }

        InvokeAsync(StateHasChanged);
    }

    public void SetCustomErrorMessage(string message)
    {
        _errorMessage = message;
        InvokeAsync(StateHasChanged);
    }

    public void Clear()
    {
        _errorMessage = "";
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    ///     Generates a space separated string which only contains the unique error descriptions from a response.
    /// </summary>
    private string GenerateCombinedErrorString(BaseResponse response)
    {
        // The set drops repeated descriptions: three codes whose texts are "x", "y", "x" produce
        // "x y".
        var errorStrings = new HashSet<string>();

        foreach (var error in response.ErrorCodes)
        {
            errorStrings.Add(error.GetLocalizedDescription());
        }

        return string.Join(" ", errorStrings);
    }
}
