/*
 * Declares the contract for a property's risks: creating public or company-internal risks,
 * paginated listing of risks and risk reports, templates, single-risk fetch and update, copying to
 * other properties, and unlinking management tasks.
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using Portable.Dtos;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.RiskTemplates;


namespace Brirobex.WebBlazor.Components.Services.Property;

public interface IPropertyRiskService
{
    Task<Response<RiskDto>> CreatePublicRisk(long propertyId, RiskCreateDto createDto);
    Task<Response<RiskDto>> CreateInternalRisk(long propertyId, long companyId, RiskCreateDto createDto);
    /// <summary>
    /// skip defaults to 0 and take and status to null, so a call with only propertyId is valid.
    /// </summary>
    Task<PaginatedRisksDto> GetRisks(long propertyId, int skip = 0, int? take = null, RiskMitigationState[] status = null);
    /// <summary>
    /// status defaults to RiskReportStatus.AwaitingResponse, so calls that omit it still pass that
    /// value.
    /// </summary>
    Task<PaginatedRiskReportsDto> GetRiskReports(long propertyId, int skip = 0, int? take = null, RiskReportStatus status = RiskReportStatus.AwaitingResponse);
    Task<RiskTemplatesDto> GetRiskTemplates();
    Task<RiskDto> GetRisk(long riskId);
    Task<List<PropertyTextDto>> GetPropertiesForRiskCopy(long propertyId);
    Task<bool> CopyRiskToProperties(long propertyId, long riskId, IEnumerable<long> propertiesToCopyToIds);
    Task<Response<RiskDto>> UpdateRisk(long riskId, RiskUpdateDto updateDto);
    Task<bool> UnlinkManagementTask(long propertyId, long riskId, long taskId);

}
