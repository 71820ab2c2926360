/*
 * Client-side calls to the movement endpoints: fetching the form template and the list of
 * movements, reporting, editing and deleting single movements, bulk uploading CSV rows, and
 * listing the movement types a company uses. Each call passes its response through the error
 * service. Report and Edit return the full Response, while the other methods return only Content.
 * UploadMovements maps every CSV row to an upload DTO locally before sending one request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Client.Services;

public class MovementsService : IMovementsService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public MovementsService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    public async Task<GetMovementFormTemplateDto> GetFormTemplate(long osiCompanyId)
    {
        var result = await _httpService.Get<GetMovementFormTemplateDto>($"Movements/{osiCompanyId}/Template");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }
    
    public async Task<List<ViewMovementDto>> GetMovements(long osiCompanyId)
    {
        var result = await _httpService.Get<List<ViewMovementDto>>($"Movements/{osiCompanyId}/List");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }
    
    /// <summary>
    /// Returns the full Response, whose long content comes from the server, so the caller can check
    /// whether the report succeeded.
    /// </summary>
    public async Task<Response<long>> ReportMovement(ReportedMovementDto movement)
    {
        var result = await _httpService.Post<long>("Movements/ReportMovement", movement);
        _errorService.HandleAnyErrors(result);
        return result;
    }
    
    public async Task<Response<long>> EditMovement(long movementId,
        ReportedMovementDto movement)
    {
        var result = await _httpService.Post<long>($"Movements/{movementId}/Edit", movement);
        _errorService.HandleAnyErrors(result);
        return result;
    }

    public async Task<long> DeleteMovement(long movementId)
    {
        // The delete endpoint is a Post with an empty anonymous object as its body, and no
        // movement data is sent.
        var result = await _httpService.Post<long>($"Movements/{movementId}/Delete", new {});
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<bool> UploadMovements(long osiCompanyId, OsiConnectionType movementType,
        List<MovementUploadCsvRow> movementCsvRows)
    {
        // Whitespace-only industry ids become null, and every row takes the movementType passed
        // in. Tags must be a JSON object of string pairs: for example {"a":"b"} becomes a
        // dictionary with a mapped to b, and blank text becomes an empty dictionary. Malformed
        // JSON makes DeserializeObject throw before any request is sent.
        var movementDtos = movementCsvRows.Select(row => new MovementUploadDto()
        {
            SourcePropertyId = row.SourcePropertyBrirobexId,
            SourcePropertyIndustryId = string.IsNullOrWhiteSpace(row.SourcePropertyIndustryId)?
                null:
                row.SourcePropertyIndustryId,
            DestinationPropertyId = row.DestinationPropertyBrirobexId,
            DestinationPropertyIndustryId = string.IsNullOrWhiteSpace(row.DestinationPropertyIndustryId)?
                null:
                row.DestinationPropertyIndustryId,
            OccuredUtc = row.OccurredUtc,
            StartedUtc = row.StartedUtc,
            MovementType = movementType,
            Tags = string.IsNullOrWhiteSpace(row.Tags) ? 
                new() :
                JsonConvert.DeserializeObject<Dictionary<string, string>>(row.Tags),
            UserId = row.UserId
        }).ToList();
        
        var result = await _httpService.Post<bool>($"OsiSystemMaintenance/UploadMovements/{osiCompanyId}",
            movementDtos);
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }

    public async Task<List<OsiConnectionType>> GetMovementTypesUsedByCompany(long osiCompanyId)
    {
        var result =
            await _httpService.Get<List<OsiConnectionType>>($"Company/{osiCompanyId}/Movements/Types");
        _errorService.HandleAnyErrors(result);
        return result.Content;
    }
}
