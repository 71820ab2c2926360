/*
 * Client-side wrapper over the membership and company-member HTTP endpoints, where each method
 * builds its route from ApiRoutes and sends one request through IHttpService. Most methods pass
 * the response to IErrorService.HandleAnyErrors and then return only its Content. InviteToCompany
 * and RemoveMembership return the whole Response so the caller can inspect it.
 * DenyMembershipRequest returns the non-generic Delete task unchanged.
 */
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Client.Services.Companies;

public class MembershipService : IMembershipService
{
    private readonly IHttpService _httpService;
    private readonly IErrorService _errorService;

    public MembershipService(IHttpService httpService, IErrorService errorService)
    {
        _httpService = httpService;
        _errorService = errorService;
    }

    /// <summary>
    /// Lists the user's company memberships filtered by status. After the error check, Content is
    /// returned whatever it holds, so callers get it even when the request reported errors.
    /// </summary>
    public async Task<List<CompanyMembershipDto>> GetCompanyMembershipsForUser(long userId, CompanyMembershipStatus status)
    {
        Response<List<CompanyMembershipDto>> response =
            await _httpService.Get<List<CompanyMembershipDto>>(ApiRoutes.Users.GetCompanyMemberships(userId, status), true);
        
        _errorService.HandleAnyErrors(response);
        
        return response.Content;
    }

    public async Task<bool> AcceptCompanyInvite(long membershipId)
    {
        // Accept and decline are POSTs with a null body, and the returned bool is the server's
        // Content.
        Response<bool> response = await _httpService.Post<bool>(ApiRoutes.Memberships.AcceptInvite(membershipId), null);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<bool> DeclineCompanyInvite(long membershipId)
    {
        Response<bool> response = await _httpService.Post<bool>(ApiRoutes.Memberships.DeclineInvite(membershipId), null);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// No HandleAnyErrors call here, so reporting any errors is left to the caller holding the
    /// Response.
    /// </summary>
    public async Task<Response<CompanyMemberInviteResponseDto>> InviteToCompany(CreatePreUserDto newNewPreUserDto, long companyId)
    {
        return await _httpService.Post<CompanyMemberInviteResponseDto>(ApiRoutes.CompanyMembers.InviteCompanyMember(companyId), newNewPreUserDto);
    }

    public async Task<Response<bool>> RemoveMembership(long companyId, long membershipId)
    {
        return await _httpService.Delete<bool>(ApiRoutes.CompanyMembers.RemoveCompanyMember(companyId, membershipId));
    }

    public async Task<bool> ApproveMembershipRequest(long companyId, long membershipId)
    {
        Response<bool> response = await _httpService.Post<bool>(ApiRoutes.CompanyMembers.ApproveRequest(companyId, membershipId), null);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// This method is not async: it returns the task from the non-generic Delete directly and never
    /// calls the error service.
    /// </summary>
    public Task<bool> DenyMembershipRequest(long companyId, long membershipId)
    {
        return _httpService.Delete(ApiRoutes.CompanyMembers.DenyRequest(companyId, membershipId));
    }

    /// <summary>
    /// Resending is a POST with a null body, keyed by both the company id and the membership id.
    /// </summary>
    public async Task<ResendInviteForMembershipResponseDto> ResendInviteForMembership(long companyId, long membershipId)
    {
        Response<ResendInviteForMembershipResponseDto> response = await _httpService.Post<ResendInviteForMembershipResponseDto>(ApiRoutes.CompanyMembers.ResendInvite(companyId, membershipId), null);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    /// <summary>
    /// Member details are sent with POST, and the updated member comes back as Content.
    /// </summary>
    public async Task<CompanyMemberDto> UpdateMember(long companyId, long membershipId, UpdateCompanyMemberDetailsDto memberDto)
    {
        Response<CompanyMemberDto> response = await _httpService.Post<CompanyMemberDto>(ApiRoutes.CompanyMembers.UpdateCompanyMember(companyId, membershipId), memberDto);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }

    public async Task<List<CompanyMemberForTableDto>> GetMembersForTable(long companyId)
    {
        Response<List<CompanyMemberForTableDto>> response = await _httpService.Get<List<CompanyMemberForTableDto>>(ApiRoutes.CompanyMembers.GetCompanyMembersForTable(companyId), true);
        _errorService.HandleAnyErrors(response);
        return response.Content;
    }
}
