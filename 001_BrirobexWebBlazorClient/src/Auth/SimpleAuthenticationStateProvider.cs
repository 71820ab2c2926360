/*
 * Converts the claims fetched from Account/UserClaims into the ClaimsPrincipal that Blazor
 * authorization uses. With no claims it keeps an anonymous principal, and RefreshState fetches
 * them again and notifies subscribers.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using System.Security.Claims;

namespace Brirobex.WebBlazor.Client.Auth;

public class SimpleAuthenticationStateProvider : AuthenticationStateProvider
{
    private readonly IHttpService _httpService;

    public SimpleAuthenticationStateProvider(IHttpService httpService)
    {
        _httpService = httpService;
    }
    
    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        Response<List<SimplifiedClaim>> response = await _httpService.Get<List<SimplifiedClaim>>("Account/UserClaims", true);

        // An identity with no authentication type has IsAuthenticated false, so this anonymous
        // user remains when Content is null.
        ClaimsPrincipal currentUser = new ClaimsPrincipal(new ClaimsIdentity());
        if (response.Content != null)
        {
            currentUser = BuildClaimsPrincipal(response.Content);
        }

        return await Task.FromResult(new AuthenticationState(currentUser)); 
    }

    private ClaimsPrincipal BuildClaimsPrincipal(List<SimplifiedClaim> claimsAsStrings)
    {
        IEnumerable<Claim> claims = claimsAsStrings.Select(cas =>
        {
            return cas.BuildFullClaim();
        });
        
        // The non-empty authentication type marks the user as authenticated, and the claim type
        // arguments let Identity.Name and IsInRole read the Name and Role claims.
        return new ClaimsPrincipal(new ClaimsIdentity(claims, "Identity.Application", ClaimTypes.Name, ClaimTypes.Role));
    }

    public void RefreshState()
    {
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
