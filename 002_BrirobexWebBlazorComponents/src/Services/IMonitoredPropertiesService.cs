/*
 * Company-scoped operations on monitored properties: listing monitored or suggested ones, finding
 * and inviting their contacts, deleting, searching, fetching boundaries, reporting on invites and
 * bulk uploading rows. Every method takes the company id as its first argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Models;
using Portable.Dtos;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IMonitoredPropertiesService
    {
        /// <summary>
        /// forceRefresh defaults to false, so a caller that needs a fresh list must pass true
        /// explicitly.
        /// </summary>
        Task<List<OsiPropertyOrSuggestedPropertyDto>> GetMonitoredOrSuggestedProperties(long companyId, bool forceRefresh = false);
        Task<List<InviteRecipientDto>> GetInviteRecipients(long companyId);
        Task<bool> DeleteMonitoredProperties(long companyId, List<long> propertyIds);
        Task<bool> PostInvitesToMonitoredPropertyContacts(long companyId, List<string> contactEmails);
        /// <summary>
        /// searchText and maxItems together bound a search within one company.
        /// </summary>
        Task<List<MonitoredPropertyDto>> Search(long companyId, string searchText, int maxItems);
        Task<List<MonitoredPropertyFullLocationDto>> GetAllMonitoredPropertiesBoundaries(long companyId);
        Task<FileDto> GetInvitesReport(long companyId, InvitesReportFilterDto filterDto);
        Task<SuggestedMonitoredPropertyBulkUploadResultDto> UploadProperties(long companyId, IEnumerable<SuggestedMonitoredPropertyCsvRow> validRows);
    }
}
