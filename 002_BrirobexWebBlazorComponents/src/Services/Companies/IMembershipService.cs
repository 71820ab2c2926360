/*
 * Declares the asynchronous contract for company memberships. It covers the user's side, which
 * lists memberships by status and accepts or declines invites, and the company's side, which
 * invites, approves, denies, resends, updates, removes and lists members for a table.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Services.Companies;

public interface IMembershipService
{
    Task<List<CompanyMembershipDto>> GetCompanyMembershipsForUser(long userId, CompanyMembershipStatus status);
    Task<bool> AcceptCompanyInvite(long membershipId);
    Task<bool> DeclineCompanyInvite(long membershipId);
    Task<Response<CompanyMemberInviteResponseDto>> InviteToCompany(CreatePreUserDto newNewPreUserDto, long companyId);
    Task<Response<bool>> RemoveMembership(long companyId, long membershipId);
    Task<bool> ApproveMembershipRequest(long companyId, long membershipId);
    Task<bool> DenyMembershipRequest(long companyId, long membershipId);
    Task<ResendInviteForMembershipResponseDto> ResendInviteForMembership(long companyId, long membershipId);
    /// <summary>
    /// Unlike the other company-side calls, membershipId comes before companyId here, so positional
    /// arguments must follow this order.
    /// </summary>
    Task<CompanyMemberDto> UpdateMember(long membershipId, long companyId, UpdateCompanyMemberDetailsDto memberDto);
    Task<List<CompanyMemberForTableDto>> GetMembersForTable(long companyId);
}
