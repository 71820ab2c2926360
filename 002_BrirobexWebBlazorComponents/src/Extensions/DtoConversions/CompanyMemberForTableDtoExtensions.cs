/*
 * Flattens a company member table row into the model a member list shows. It joins the profile's
 * first and last name and sets the initial invite-button state, and a null row gives null.
 */
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class CompanyMemberForTableDtoExtensions
    {
        public static CompanyMemberModel ToModel(this CompanyMemberForTableDto dto)
        {
            if (dto is null)
            {
                return null;
            }
            // UserProfile must be non-null, because four fields are read through it.
            return new CompanyMemberModel
            {
                Email = dto.UserProfile.Email,
                FullName = $"{dto.UserProfile.FirstName} {dto.UserProfile.LastName}",
                HasAdminRights = dto.HasAdminRights,
                IsJoined = dto.IsJoined,
                JobTitle = dto.JobTitle,
                MembershipStatus = dto.MembershipStatus,
                MembershipId = dto.MembershipId,
                TeamNames = dto.TeamNames,
                PhoneNumber = dto.PhoneNumber,
                PhoneCountryCode = dto.PhoneCountryCode,
                ProfileImage = dto.UserProfile.ProfileImage,
                HasResentInvite = false,
                ResendInviteButtonText = Resource.ResendInvite,
                IsTeamLeader = dto.IsTeamLeader.GetValueOrDefault(),
                MembershipLastModifiedUtc = dto.MembershipLastModifiedUtc,
            };
        }
    }
}
