/*
 * Wraps the claimable-property API routes over the HTTP service: one call claims a list of
 * property ids, two read what the user could claim, and each response goes to the error service.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Account;

namespace Brirobex.WebBlazor.Client.Services;

public class ClaimablePropertyService : IClaimablePropertyService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    
    public event EventHandler? ClaimablePropertiesChanged;

    public ClaimablePropertyService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }
    
    public async Task<bool> ClaimPropertiesForUser(List<long> propertyIds)
    {
        var response = await _httpService.Post<NoContentResponse>(ApiRoutes.ClaimableProperties.ClaimProperties(), propertyIds);

        // invoke to let anything interested know that the unclaimed properties have been claimed
        ClaimablePropertiesChanged?.Invoke(this, EventArgs.Empty);

        // The event has already fired by this point, whether or not the post failed; success means
        // the response carried no error codes.
        _errorService.HandleAnyErrors(response);

        return !response.ErrorCodes.Any();
    }

    public async Task<List<UnclaimedUserPropertyDto>> GetUnclaimedPropertiesForUser()
    {
        var response = await _httpService.Get<List<UnclaimedUserPropertyDto>>(ApiRoutes.ClaimableProperties.GetClaimableProperties());
        
        _errorService.HandleAnyErrors(response);
        
        // Content is returned after error handling, so callers get whatever the response held even
        // when errors were reported.
        return response.Content;
    }

    public async Task<bool> UserHasAnyClaimableProperties()
    {
        var response = await _httpService.Get<bool>(ApiRoutes.ClaimableProperties.AnyClaimableProperties());
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }
}
