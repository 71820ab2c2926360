/*
 * Bulk company membership calls: inviting from raw CSV file bytes, checking an already validated
 * CSV model for duplicate users, and adding members from a list of emails.
 */
using BriroBex.Portable.Common.Models;
using Portable.Dtos.Users;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface IBulkMembershipService
{
    Task<BulkInvitationResultDto> BulkInvite(long companyId, byte[] csvFileData);
    Task<CsvValidationModel<UserCsvRow>> GetDuplicateUsersForBulkInvite(long companyId, CsvValidationModel<UserCsvRow> validationModel);
    Task<BulkAddMembersResultDto> BulkAdd(long companyId, IList<string> emails);
}
