/*
 * Raises errors as lists of ErrorCode through ErrorRaised; a single code or a BaseResponse can be
 * passed instead.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using System;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Services;

public interface IErrorService
{
    event EventHandler<List<ErrorCode>> ErrorRaised;
    void RaiseError(List<ErrorCode> errors);
    void RaiseError(ErrorCode error);
    void HandleAnyErrors(BaseResponse response);
}
