/*
 * Passes the current user's identity and active-company details to a JavaScript module. It can
 * start the module anonymously or with user data, re-identify the user later, or clear the
 * module's session. Outside Production, email and company ids get an environment prefix so ids
 * from different environments stay distinct.
 */
#nullable enable
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using System.Threading.Tasks;
using Portable.Dtos.Enums;
using Portable.Dtos.Extensions;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class InitializePendoWrapper : AbstractInteropWrapper
{
    private readonly EnvironmentType _environmentType;

    public InitializePendoWrapper(IJSRuntime jsRuntime, EnvironmentType environmentType) : base(jsRuntime, "initializePendo", "js")
    {
        _environmentType = environmentType;
    }

    public async Task InitializePendo(UserInfoDto? dto)
    {
        if (dto == null)
        {
            // With no user, the module starts in anonymous mode instead of being skipped.
            await JsModule.InvokeVoidAsync("initializeAnonymous");
        }
        else
        {
            // Argument order must match the module's initialize function: two environment-tagged
            // ids, then the raw user id, email, full name, company id, company name, company count
            // and team-locator flag.
            await JsModule.InvokeVoidAsync("initialize", GetPendoId(dto.Email, _environmentType), GetPendoId(dto.ActiveCompanyId?.ToString(), _environmentType), dto.UserId, dto.Email,
                dto.FullName(), dto.ActiveCompanyId,
                dto.ActiveCompany?.Name, dto.Companies.Count, dto.ActiveCompanyHasTeamLocator);
        }
    }

    public async Task Identify(UserInfoDto? dto)
    {
        if (dto == null)
        {
            // Unlike InitializePendo, there is no anonymous fallback here, so a null user leaves
            // the module untouched.
            return;
        }

        await JsModule.InvokeVoidAsync("identify", GetPendoId(dto.Email, _environmentType), GetPendoId(dto.ActiveCompanyId?.ToString(), _environmentType), dto.UserId, dto.Email,
            dto.FullName(), dto.ActiveCompanyId, dto.ActiveCompany?.Name, dto.Companies.Count, dto.ActiveCompanyHasTeamLocator);
    }

    public async Task ClearSession()
    {
        await JsModule.InvokeVoidAsync("clearSession");
    }

    private static string? GetPendoId(string? value, EnvironmentType environment)
    {
        if (value == null)
        {
            return null;
        }

        // A null input stays null. Production values pass through unchanged. In any other
        // environment E, value 42 becomes test-E-42.
        return environment == EnvironmentType.Production ? value : $"test-{environment.ToString()}-{value}";
    }
}
