/*
 * Company risk listing and upkeep: paginated active and dismissed risk summaries, each with its
 * own filter DTO, plus status updates, deletion and the properties the user can manage.
 */
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IRisksService
    {
        Task<PaginatedRiskSummaryListDto> GetPaginatedRiskSummary(long companyId, RisksFilterDto filterDto);
        Task<PaginatedDismissedRiskSummaryListDto> GetPaginatedDismissedRiskSummary(long companyId, DismissedRisksFilterDto filterDto);
        Task<bool> UpdateRiskStatus(long riskId, RiskUpdateStatusDto dto);
        /// <summary>
        /// Deletion needs the property id as well as the risk id, while UpdateRiskStatus takes only
        /// the risk id.
        /// </summary>
        Task<bool> DeleteRisk(long propertyId, long riskId);
        Task<PropertyNameAndConnectionListDto> GetAllPropertiesUserCanManage(long companyId);
    }
}
