using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Services;

/// <summary>
/// The session's error channel: every code raised here reaches the ErrorRaised listeners (the error
/// toast shows one snackbar per code).
/// </summary>
public class ErrorService : IErrorService
{
    public event EventHandler<List<ErrorCode>> ErrorRaised;

    public void RaiseError(List<ErrorCode> errors)
    {
        ErrorRaised?.Invoke(this, errors);
    }

    public void RaiseError(ErrorCode error)
    {
        RaiseError(new List<ErrorCode> { error });
    }

    /// <summary>
    /// Raises the response's error codes; a response without errors raises nothing.
    /// </summary>
    public void HandleAnyErrors(BaseResponse response)
    {
        if (response.ErrorCodes.Count > 0)
        {
            RaiseError(response.ErrorCodes);
        }
    }
}
