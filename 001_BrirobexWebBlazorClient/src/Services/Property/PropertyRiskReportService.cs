/*
 * Reads and acts on a property's risk reports over HTTP. Every method passes its response to the
 * error service and then returns the response content. The read and restore calls build routes
 * with ApiRoutes, while accept and dismiss use literal paths under
 * properties/{propertyId}/risk-reports/{riskReportId}.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Risk;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Property;

public class PropertyRiskReportService : IPropertyRiskReportService
{
  private readonly IHttpService _httpService;
  private readonly IErrorService _errorService;
  public PropertyRiskReportService(IHttpService httpService, IErrorService errorService)
  {
    _httpService = httpService;
    _errorService = errorService;
  }

  public async Task<RiskReportDto> GetRiskReport(long propertyId, long riskReportId)
  {
    var response = await _httpService.Get<RiskReportDto>(ApiRoutes.PropertyRiskReports.GetRiskReport(propertyId, riskReportId));
    _errorService.HandleAnyErrors(response);

    return response.Content;
  }

  /// <summary>
  /// Posts with a null body and returns the RiskDto taken from the reply.
  /// </summary>
  public async Task<RiskDto> AcceptRiskReport(long propertyId, long riskReportId)
  {
    var response = await _httpService.Post<RiskDto>($"properties/{propertyId}/risk-reports/{riskReportId}/accept", null);
    _errorService.HandleAnyErrors(response);

    return response.Content;
  }

  /// <summary>
  /// The free-text reason travels in the body as a DismissRiskReportDto, which makes this the only
  /// call here that sends data.
  /// </summary>
  public async Task<bool> DismissRiskReport(long propertyId, long riskReportId, string reason)
  {
    var response = await _httpService.Post<bool>($"properties/{propertyId}/risk-reports/{riskReportId}/dismiss",
      new DismissRiskReportDto{ Reason = reason });
    _errorService.HandleAnyErrors(response);

    return response.Content;
  }

  /// <summary>
  /// Takes a risk record id rather than a report id and passes it to the RestoreRiskRecord route.
  /// </summary>
  public async Task<bool> RestoreRiskReport(long propertyId, long riskRecordId)
  {
    var response = await _httpService.Post<bool>(ApiRoutes.PropertyRiskReports.RestoreRiskRecord(propertyId, riskRecordId), null);
    _errorService.HandleAnyErrors(response);

    return response.Content;
  }
}
