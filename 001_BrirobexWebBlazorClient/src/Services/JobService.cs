/*
 * Reads and saves the jobs selected for a property or a company, and copies a property's job
 * selection to other properties. Each method calls the API through IHttpService and returns the
 * response content directly. No error service is used here, so any error handling happens inside
 * IHttpService or in the caller.
 */
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services;

public class JobService : IJobService
{
    private readonly IHttpService _httpService;

    public JobService(IHttpService httpService)
    {
        _httpService = httpService;
    }
    
    /// <summary>
    /// Gets the current job selection for one property, built from the property route.
    /// </summary>
    public async Task<SelectedJobsDto> GetJobsForProperty(long propertyId)
    {
        var response = await _httpService.Get<SelectedJobsDto>(
            ApiRoutes.PropertyJobs.GetPropertyJobs(propertyId)
        );
        return response.Content;
    }

    /// <summary>
    /// The selected job ids are posted as the body, and the bool content carries the server's
    /// result.
    /// </summary>
    public async Task<bool> SaveJobsForProperty(long propertyId, IEnumerable<long> selectedJobIds)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.PropertyJobs.UpdatePropertyJobs(propertyId), 
            selectedJobIds
        );
        return response.Content;
    }

    /// <summary>
    /// Same as the property version, but it uses the company routes.
    /// </summary>
    public async Task<SelectedJobsDto> GetJobsForCompany(long companyId)
    {
        var response = await _httpService.Get<SelectedJobsDto>(
            ApiRoutes.Companies.GetCompanyJobs(companyId)
        );
        
        return response.Content;
    }

    public async Task<bool> SaveJobsForCompany(long companyId, IEnumerable<long> selectedJobIds)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.Companies.UpdateCompanyJobs(companyId), 
            selectedJobIds
        );
        
        return response.Content;
    }

    /// <summary>
    /// Returns the properties offered for copying, as text DTOs.
    /// </summary>
    public async Task<List<PropertyTextDto>> GetAvailablePropertiesToCopyJobsTo(long propertyId)
    {
        var response = await _httpService.Get<List<PropertyTextDto>>(
            ApiRoutes.PropertyJobs.GetPropertiesForCopy(propertyId)
        );
        return response.Content;
    }

    /// <summary>
    /// The ids of the target properties are the body, and propertyId goes into the route.
    /// </summary>
    public async Task<bool> DuplicateJobsToOtherProperties(long propertyId, IEnumerable<long> selectedPropertyIds)
    {
        var response = await _httpService.Post<bool>(
            ApiRoutes.PropertyJobs.CopyToProperties(propertyId), 
            selectedPropertyIds
        );
        
        return response.Content;
    }
}
