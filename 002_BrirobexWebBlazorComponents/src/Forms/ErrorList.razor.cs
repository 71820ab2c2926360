/*
 * Gathers error text from one message, one error code, a list of messages and a list of codes, in
 * that order, into one list. Each code becomes text through ErrorCodeToString first and falls back
 * to the code's localized description.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Forms;

public partial class ErrorList
{
    [Parameter] public string Error { get; set; }

    [Parameter] public IEnumerable<string> Errors { get; set; } = new List<string>();

    [Parameter] public ErrorCode? ErrorCode { get; set; }

    [Parameter]
    public IEnumerable<ErrorCode> ErrorCodes { get; set; } = new List<ErrorCode>();

    [Parameter] public Dictionary<ErrorCode, string> ErrorCodeToString { get; set; } = new();

    /// <summary>
    /// Rebuilt on each read, so it always matches the current parameter values.
    /// </summary>
    private IEnumerable<string> ErrorMessages => GetErrors();

    private IEnumerable<string> GetErrors()
    {
        var list = new List<string>();
        
        if (!string.IsNullOrWhiteSpace(Error))
        {
            list.Add(Error);
        }

        if (ErrorCode != null)
        {
            list.Add(GetErrorCodeMessage(ErrorCode.Value));
        }

        // Unlike Error, these entries are added as given, with no whitespace check.
        list.AddRange(Errors);
        list.AddRange(ErrorCodes.Select(GetErrorCodeMessage));
        return list;
    }
    
    private string GetErrorCodeMessage(ErrorCode errorCode)
    {
        return !ErrorCodeToString.TryGetValue(errorCode, out var message)
            ? errorCode.GetLocalizedDescription()
            : message!;
    }
}
