/*
 * Declares reading a property's risk reports and then accepting one (which returns a RiskDto),
 * dismissing it with a reason, or restoring it.
 */
using Portable.Dtos.Risk;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IPropertyRiskReportService
{
    Task<RiskReportDto> GetRiskReport(long propertyId, long riskReportId);
    Task<RiskDto> AcceptRiskReport(long propertyId, long riskReportId);
    Task<bool> DismissRiskReport(long propertyId, long riskReportId, string reason);
    Task<bool> RestoreRiskReport(long propertyId, long riskRecordId);
}
