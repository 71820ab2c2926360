/*
 * Sends bulk membership operations for a company to the server through the shared HTTP service.
 * Each method passes the response to the error service and then returns only its Content. Callers
 * therefore get the payload while the error service handles reporting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Portable.Dtos.Users;
using Serilog;

namespace Brirobex.WebBlazor.Client.Services.Companies;

public class BulkMembershipService : IBulkMembershipService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public BulkMembershipService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    /// <summary>
    /// The CSV file goes as raw bytes in the request body. A TaskCanceledException, such as a
    /// timeout, is logged and raised as ErrorCode.None, and the method then returns null. Callers
    /// must handle a null result; other exceptions are not caught here.
    /// </summary>
    public async Task<BulkInvitationResultDto?> BulkInvite(long companyId, byte[] csvFileData)
    {
        try
        {
            var response = await _httpService.Post<BulkInvitationResultDto>($"companies/{companyId}/memberships/bulk-invite", csvFileData);
            _errorService.HandleAnyErrors(response);

            return response.Content;
        }
        catch (TaskCanceledException e)
        {
            Log.Error(e, "Timeout while bulk inviting users");
            _errorService.RaiseError(ErrorCode.None);

            return null;
        }
    }

    public async Task<CsvValidationModel<UserCsvRow>> GetDuplicateUsersForBulkInvite(long companyId, CsvValidationModel<UserCsvRow> validationModel)
    {
        // Posts the whole validation model and returns the server's copy of it, so the caller
        // should use the returned model rather than the one it passed in.
        var response = await _httpService.Post<CsvValidationModel<UserCsvRow>>($"companies/{companyId}/memberships/bulk-invite/get-duplicates", validationModel);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<BulkAddMembersResultDto> BulkAdd(long companyId, IList<string> emails)
    {
        // Uses the system-maintenance route instead of the companies route. The list of emails is
        // the request body.
        var response = await _httpService.Post<BulkAddMembersResultDto>($"system-maintenance/companies/{companyId}/memberships", emails);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
}
