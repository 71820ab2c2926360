/*
 * Shows each error code raised by the error service as its own error snackbar while this component
 * is alive. It keeps no state besides its event subscription.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class ErrorResponseToast : ComponentBase, IDisposable
{
    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IErrorService ErrorService { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // This runs after every render, so removing before adding keeps one subscription instead
        // of stacking a handler per render.
        ErrorService.ErrorRaised -= HandleErrorRaised;
        ErrorService.ErrorRaised += HandleErrorRaised;
    }

    public void Dispose()
    {
        ErrorService.ErrorRaised -= HandleErrorRaised;
    }

    private void HandleErrorRaised(object? sender, List<ErrorCode> errorCodes)
    {
        foreach (var errorCode in errorCodes)
        {
            Snackbar.Add(errorCode.GetLocalizedDescription(), Severity.Error);
        }
    }
}
