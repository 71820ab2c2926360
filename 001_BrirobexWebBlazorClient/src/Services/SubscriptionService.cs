/*
 * Calls the company subscription endpoints. A property-plan checkout can be started, completed by
 * checkout id, or skipped with a direct update, and subscription details, a downloadable property
 * list and plan pricing can be fetched. Every method except GetCompanyPropertiesCheckout hands its
 * response to IErrorService.HandleAnyErrors and returns only the Content.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums.Subscription;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Subscription;

namespace Brirobex.WebBlazor.Client.Services;

public class SubscriptionService : ISubscriptionService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public SubscriptionService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// Returns the raw Response without calling the error service, so the caller must check it for
    /// failure before using Content.
    /// </summary>
    public async Task<Response<SubscriptionCheckoutDto>> GetCompanyPropertiesCheckout(long companyId, CompanyPropertiesSubscriptionUpdateDto subscriptionUpdateDto)
    {
        return await _httpService.Post<SubscriptionCheckoutDto>($"companies/{companyId}/subscription/properties/checkout", 
            subscriptionUpdateDto);
    }
    
    public async Task<CompanySubscriptionDetailsDto> CompleteCompanyPropertiesCheckout(long companyId, string checkoutId)
    {
        // The checkout id is placed in the route unencoded, and the POST is sent with a null body.
        var response = await _httpService.Post<CompanySubscriptionDetailsDto>($"companies/{companyId}/subscription/properties/checkout/{checkoutId}", null);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    public async Task<CompanySubscriptionDetailsDto> UpdateCompanyPropertiesSubscription(long companyId, CompanyPropertiesSubscriptionUpdateDto subscriptionUpdateDto)
    {
        var response = await _httpService.Post<CompanySubscriptionDetailsDto>($"companies/{companyId}/subscription/properties", subscriptionUpdateDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
    
    public async Task<CompanySubscriptionDetailsDto> GetCompanySubscriptionInfo(long companyId)
    {
        var response = await _httpService.Get<CompanySubscriptionDetailsDto>($"companies/{companyId}/subscription");
        _errorService.HandleAnyErrors(response);
        // A null Content becomes an empty details object, so this method never returns null to its
        // callers.
        return response.Content ?? new CompanySubscriptionDetailsDto();
    }
    
    public async Task<FileDto> GetOwnedPropertyListForDownload(long companyId)
    {
        var response = await _httpService.Get<FileDto>($"companies/{companyId}/subscription/properties/download");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// Prices are keyed by subscription level, and the route does not include a company id.
    /// </summary>
    public async Task<Dictionary<PropertySubscriptionLevel, int>> GetPlanPricing()
    {
        var response = await _httpService.Get<Dictionary<PropertySubscriptionLevel, int>>($"plan-pricing");
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
