/*
 * Client-side gateway for property suggestions: each method sends one HTTP request to a
 * "properties/suggestions" endpoint and passes the response to the error service. The calls that
 * change data (convert, reject, delete, update) raise SuggestedPropertiesChanged so listeners can
 * reload. The class also holds the suggested, linked and admin property lists and the current
 * linking step as mutable state, which other components read and write and which Clear resets.
 */
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using System.Diagnostics.CodeAnalysis;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Client.Services;

public class SuggestedPropertyService : ISuggestedPropertyService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    public event EventHandler? SuggestedPropertiesChanged;
    /// <summary>
    /// Holds the shared working state for the suggestion flow; this class only replaces the lists,
    /// in Clear.
    /// </summary>
    public List<SuggestedPropertyModel> SuggestedPropertyModels { get; set; } = new();
    public List<SuggestedPropertyModel> LinkedPropertyModels { get; set; } = new();
    public List<PropertyIndustryIdDto> AdminProperties { get; set; } = new();
    public SuggestedPropertyService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// The property being linked and the next linking position; both return to null and 0 in Clear.
    /// </summary>
    public SuggestedPropertyModel? CurrentLinkingProperty { get; set; }
    public int NextLinkingPropertyPosition { get; set; }

    public async Task<bool> Convert(ConvertSuggestionToMonitorDto dto)
    {
        var response = await _httpService.Post<bool>("properties/suggestions/convert", dto);
        // The event fires before errors are handled and whether or not the request failed, so
        // listeners refresh even after an error.
        SuggestedPropertiesChanged?.Invoke(this, EventArgs.Empty);
        _errorService.HandleAnyErrors(response);
        // Success needs both no error codes and a true body: error codes with a true body give
        // false.
        var success = !response.ErrorCodes.Any() && response.Content;
        return success;
    }
    public async Task<int> GetSuggestedPropertiesCount()
    {
        var response = await _httpService.Get<int>("properties/suggestions/count", true);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<List<SuggestedPropertyDto>> GetSuggestedProperties()
    {
        var response = await _httpService.Get<List<SuggestedPropertyDto>>($"properties/suggestions", true);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<string> GetFirstSuggestedPropertyMonitoringCompanyNameForUser()
    {
        var response = await _httpService.Get<string>($"properties/suggestions/first-monitoring-company", true);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> RejectSuggestedProperties(SuggestedPropertyRejectionListDto dto)
    {
        var response = await _httpService.Post<bool>("properties/suggestions/reject", dto);
        SuggestedPropertiesChanged?.Invoke(this, EventArgs.Empty);
        _errorService.HandleAnyErrors(response);
        // Unlike Convert, this returns the body without checking ErrorCodes, so the result depends
        // only on Content.
        return response.Content;
    }
    public async Task<bool> DeletedSuggestedProperty(DeleteSuggestedPropertyDto dto)
    {
        var response = await _httpService.Post<bool>("properties/suggestions/delete", dto);
        SuggestedPropertiesChanged?.Invoke(this, EventArgs.Empty);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public async Task<bool> UpdateSuggestedProperty(SuggestedPropertyDto dto)
    {
        var response = await _httpService.Post<bool>("properties/suggestions/update", dto);
        SuggestedPropertiesChanged?.Invoke(this, EventArgs.Empty);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    public void Clear()
    {
        CurrentLinkingProperty = null;
        NextLinkingPropertyPosition = 0;
        // New lists are assigned rather than emptied, so any caller still holding an old list
        // keeps its previous contents.
        SuggestedPropertyModels = new();
        LinkedPropertyModels = new();
        AdminProperties = new();
    }
}
