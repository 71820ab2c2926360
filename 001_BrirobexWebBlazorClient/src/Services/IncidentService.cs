/*
 * Wraps the incident API endpoints. It lists incidents for a property or a company, both live and
 * archived, and reads single incidents and their audit trail. It also creates and updates
 * incidents, changes their status and manager, and archives or unarchives them. Each HTTP call
 * goes through IHttpService with a route from ApiRoutes, and the response is handed to
 * IErrorService. The four list methods return an empty list when the response carries error codes,
 * and the other calls return the response content unchanged.
 */
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Services;

public class IncidentService : IIncidentService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public IncidentService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
        
    /// <summary>
    /// Whenever ErrorCodes has any entry, callers get a new empty list instead of the response
    /// content.
    /// </summary>
    public async Task<List<IncidentListDto>> GetPropertyIncidentList(long propertyId)
    {
        var response = await _httpService.Get<List<IncidentListDto>>(
            ApiRoutes.Properties.GetPropertyIncidents(propertyId)
        );
        _errorService.HandleAnyErrors(response);

        if (response.ErrorCodes.Any())
        {
            return new List<IncidentListDto>();
        }
        
        return response.Content;
    }

    public async Task<List<IncidentListDto>> GetPropertyIncidentsArchive(long propertyId)
    {
        var response = await _httpService.Get<List<IncidentListDto>>(
            ApiRoutes.Properties.GetPropertyIncidentsArchive(propertyId)
        );
        _errorService.HandleAnyErrors(response);

        if (response.ErrorCodes.Any())
        {
            // The collection expression builds the same kind of empty List that the other list
            // methods create.
            return [];
        }
	    
        return response.Content;
    }

    public async Task<List<IncidentListDto>> GetCompanyIncidentList(long companyId)
    {
        var response = await _httpService.Get<List<IncidentListDto>>(
            ApiRoutes.Companies.GetCompanyIncidents(companyId)
        );
        _errorService.HandleAnyErrors(response);

        if (response.ErrorCodes.Any())
        {
            return new List<IncidentListDto>();
        }
        
        return response.Content;
    }

    public async Task<List<IncidentListDto>> GetCompanyIncidentsArchive(long companyId)
    {
        var response = await _httpService.Get<List<IncidentListDto>>(
            ApiRoutes.Companies.GetCompanyIncidentsArchive(companyId)
        );
        _errorService.HandleAnyErrors(response);

        if (response.ErrorCodes.Any())
        {
            return new List<IncidentListDto>();
        }
        
        return response.Content;
    }
        
    
    /// <summary>
    /// Unlike the list methods, the single-item and update calls return the content even when the
    /// response has error codes.
    /// </summary>
    public async Task<IncidentDto> GetIncident(long incidentId)
    {
        var response = await _httpService.Get<IncidentDto>(
            ApiRoutes.Incidents.GetIncident(incidentId)
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    /// <summary>
    /// skip and take are passed into the route, so paging of the audit entries is done by the
    /// server.
    /// </summary>
    public async Task<IncidentAuditListDto> GetIncidentAudits(long incidentId, int skip, int take)
    {
        var response = await _httpService.Get<IncidentAuditListDto>(
            ApiRoutes.Incidents.GetIncidentAudits(incidentId, skip, take)
        );
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    /// <summary>
    /// The DTO is posted as the body, and the created incident comes back as the content.
    /// </summary>
    public async Task<IncidentDto> CreateIncident(CreateIncidentDto dto)
    {
        var response = await _httpService.Post<IncidentDto>(
            ApiRoutes.Incidents.CreateIncident(), dto
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<IncidentDto> UpdateIncident(long incidentId, UpdateIncidentDto dto)
    {
        var response = await _httpService.Post<IncidentDto>(
            ApiRoutes.Incidents.UpdateIncident(incidentId), dto
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    /// <summary>
    /// The status enum value itself is the POST body, and the bool content is the server's answer.
    /// </summary>
    public async Task<bool> UpdateIncidentStatus(long incidentId, IncidentStatus status)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Incidents.UpdateIncidentStatus(incidentId), status
        );
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// This read uses POST, and the nullable propertyId itself is the request body.
    /// </summary>
    public async Task<List<IncidentManagerDto>> GetManagerCandidatesForExistingIncident(long incidentId, long? propertyId)
    {
        var response = await _httpService.Post<List<IncidentManagerDto>>(
            ApiRoutes.Incidents.GetManagerCandidatesForExisting(incidentId), propertyId
        );
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// Same as the method above, but there is no incident id in the route.
    /// </summary>
    public async Task<List<IncidentManagerDto>> GetManagerCandidatesForNewIncident(long? propertyId)
    {
        var response = await _httpService.Post<List<IncidentManagerDto>>(
            ApiRoutes.Incidents.GetManagerCandidatesForNew(), propertyId
        );
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    /// <summary>
    /// A null userId is passed through as the body unchanged.
    /// </summary>
    public async Task<bool> SetManager(long incidentId, long? userId)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Incidents.SetManager(incidentId), userId
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    /// <summary>
    /// Only builds a relative URL with an "api/" prefix for use as a link; no request is made here.
    /// </summary>
    public string GetIncidentFileUrl(long incidentId, string filePath)
    {
        var request = ApiRoutes.Incidents.GetIncidentFile(incidentId, filePath);

        return "api/" + request;
    }

    /// <summary>
    /// Archive and Unarchive post no body, and the route alone identifies the incident.
    /// </summary>
    public async Task<bool> Archive(long incidentId)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Incidents.ArchiveIncident(incidentId), null
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> Unarchive(long incidentId)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Incidents.UnarchiveIncident(incidentId), null
        );
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }
}
