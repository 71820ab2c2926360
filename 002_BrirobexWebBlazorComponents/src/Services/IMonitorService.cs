/*
 * Consent and page-content calls between a sharing company and a monitoring company. Most results
 * come wrapped in Response<T>. The two OSI detail reads, GetPageContent and GetAppOsiDetails,
 * return their DTOs directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IMonitorService
    {
        /// <summary>
        /// Both approval calls take the sharing company id first and the monitoring company id
        /// second. Both are long, so swapping them still compiles without any warning.
        /// </summary>
        Task<Response<bool>> Approve(long sharingCompanyId, long monitoringCompanyId);
        Task<Response<bool>> Reject(long sharingCompanyId, long monitoringCompanyId);
        Task<Response<MonitoringCompaniesDto>> GetMonitoringCompanies(long sharingCompanyId);
        Task<Response<SharingCompanyDto>> GetMostRelevantSharingCompanyForMonitoringCompanyAndUser(long monitoringCompanyId);

        Task<Response<BiosecurityOptPageHtmlDto>> GetBiosecurityOptPageHtml(long monitoringCompanyId);

        Task<OsiDetailsDto> GetPageContent(long osiCompanyId);

        Task<AppOsiDetailsDto> GetAppOsiDetails(long monitoringCompanyId);

        Task<Response<bool>> EmailCompanyAdminsToEnableRecording(List<long> companyAdminIds);
    }
}
