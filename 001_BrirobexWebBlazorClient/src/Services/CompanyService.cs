/*
 * Client-side gateway for company operations: creating and searching companies, join requests,
 * names, logos, settings, admins, members, property groups and visitors. Nearly every method
 * issues one HTTP call through the injected service, passes the response to the error service, and
 * returns its content, sometimes with an empty default. The two events are raised only through
 * SendSubscriptionChanged and SendCompanySettingsChanged. RequestToJoinCompany refreshes the
 * cached user after a successful request.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using System.Web;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Images;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Services;

public class CompanyService : ICompanyService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;
    private readonly IUserService _userService;

    /// <summary>
    /// Raised only by the Send methods below; no API call in this class fires either event.
    /// </summary>
    public event EventHandler? SubscriptionChanged;
    public event EventHandler? CompanySettingsChanged;

    public CompanyService(IHttpService httpService,
        IErrorService errorService, IUserService userService)
    {
        _httpService = httpService;
        _errorService = errorService;
        _userService = userService;
    }

    public void SendSubscriptionChanged()
    {
        SubscriptionChanged?.Invoke(this, EventArgs.Empty);
    }

    public void SendCompanySettingsChanged()
    {
        CompanySettingsChanged?.Invoke(this, EventArgs.Empty);
    }

    public async Task<long?> CreateCompany(CompanyCreateDto companyCreateDto)
    {
        var response = await _httpService.Post<long?>(ApiRoutes.Companies.CreateCompany(), companyCreateDto);

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<CompanySearchResultsDto> SearchCompanies(string searchText, int maxItems, bool includeOsiCompanies = true)
    {
        // Unlike SearchCompaniesIncludeLogo, this search builds its URL from the shared route
        // helper.
        var response = await _httpService.Get<CompanySearchResultsDto>(ApiRoutes.Companies.SearchCompanies(searchText, maxItems, includeOsiCompanies));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<CompanySearchResultsDto> SearchCompaniesIncludeLogo(string searchText, int maxItems, bool includeOsiCompanies = true)
    {
        // The search text is URL-encoded by hand because this route is built as a literal query
        // string. For example, a&b becomes a%26b, so the ampersand cannot start a new parameter.
        // The bool is formatted by interpolation as True or False.
        var encodedSearchText = HttpUtility.UrlEncode(searchText);
        
        var response = await _httpService.Get<CompanySearchResultsDto>(
            $"Companies?searchText={encodedSearchText}&maxItems={maxItems}&includeOsiCompanies={includeOsiCompanies}");
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> RequestToJoinCompany(long companyId)
    {
        // The join request posts no body; the company id travels in the route.
        var postResponse = await _httpService.Post<long?>(ApiRoutes.Users.RequestToJoinCompany(companyId), null);
        
        _errorService.HandleAnyErrors(postResponse);

        // Success is judged by an empty error-code list, not by the returned content.
        var success = !postResponse.ErrorCodes.Any();
        
        if (success)
        {
            // The cached user is refreshed only on success, and the refresh is awaited before the
            // result is returned.
            await _userService.RefreshCachedUser();
        }

        return success;
    }

    public async Task<bool> MembershipExists(long companyId, CompanyMembershipStatus status)
    {
        var response = await _httpService.Get<bool>(ApiRoutes.Users.HasMembershipWithStatus(companyId, status));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    /// <summary>
    /// Unlike the other calls, this one posts the company name as the body and skips the error
    /// service, returning Content directly.
    /// </summary>
    public async Task<bool> CheckCompanyAvailable(string companyName, bool includeDeleted = false) => 
        (await _httpService.Post<bool>(ApiRoutes.Companies.CheckCompanyAvailable(includeDeleted), companyName)).Content;

    public async Task<string> GetCompanyNameForId(long companyId)
    {
        var response = await _httpService.Get<string>(ApiRoutes.Companies.GetCompanyName(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<ImageDto> GetCompanyLogo(long companyId)
    {
        var response = await _httpService.Get<ImageDto>(ApiRoutes.Companies.GetCompanyLogo(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        // Null content yields an empty ImageDto instead of null; GetCompanySettings below does the
        // same for settings.
        return response.Content ?? new ImageDto();
    }

    public async Task<GetCompanySettingsDto> GetCompanySettings(long companyId)
    {
        var response = await _httpService.Get<GetCompanySettingsDto>(ApiRoutes.Companies.GetCompanySettings(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content ?? new GetCompanySettingsDto();
    }

    public async Task<bool> PostCompanySettings(long companyId, UpdateCompanySettingsDto dto)
    {
        var response = await _httpService.Post<bool>(ApiRoutes.Companies.UpdateCompanySettings(companyId), dto);
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }
    
    public async Task<List<CompanyMemberDto>> GetCompanyMembers(long companyId)
    {
        var response = await _httpService.Get<List<CompanyMemberDto>>(ApiRoutes.CompanyMembers.GetCompanyMembers(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        // Members, admins and job titles are returned as received, so null content reaches the
        // caller as null.
        return response.Content;
    }

    public async Task<List<CompanyAdminDto>> GetCompanyAdmins(long companyId)
    {
        var response = await _httpService.Get<List<CompanyAdminDto>>(ApiRoutes.Companies.GetAdmins(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<List<CompanyAdminJobTitleDto>> GetCompanyAdminJobTitleDtos(long companyId)
    {
        var response = await _httpService.Get<List<CompanyAdminJobTitleDto>>(ApiRoutes.Companies.GetAdminJobTitles(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> PostCompanyAdmins(long companyId, List<CompanyAdminDto> dtos)
    {
        var response = await _httpService.Post<bool>(ApiRoutes.Companies.UpdateAdmins(companyId), dtos);
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<long> GetProxyCompanyIdFromCompanyId(long companyId)
    {
        var response = await _httpService.Get<long>(ApiRoutes.Companies.GetProxyCompany(companyId));
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<List<PropertyGroupDto>> GetPropertyGroups(long companyId) {
        var response = await _httpService.Get<List<PropertyGroupDto>>(ApiRoutes.Companies.GetPropertyGroups(companyId));

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<List<PropertyVisitorDto>> GetCompanyVisitors(long companyId, int? take)
    {
        // take is appended as a query parameter. A take of 10 gives ?take=10 after the visitors
        // route, and a null take leaves an empty value, ?take=.
        var response = await _httpService
            .Get<List<PropertyVisitorDto>>($"{ApiRoutes.Companies.GetVisitors(companyId)}?take={take}");

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
    
    public async Task<IEnumerable<LiveVisitorCountDto>> GetCompanyVisitorsCounts(long companyId)
    {
        var response = await _httpService.Get<IEnumerable<LiveVisitorCountDto>>(ApiRoutes.Companies.GetVisitorsCount(companyId));

        _errorService.HandleAnyErrors(response);

        return response.Content;
    }
}
