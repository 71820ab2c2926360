/*
 * Builds a model from a team member location DTO by copying each of its fields in the constructor.
 * The model adds an Expanded flag, which starts false, so every member begins collapsed. Any DTO
 * member not assigned here keeps its default value.
 */
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Models.Teams;

public class TeamMemberLocationModel : TeamMemberLocationDto
{
    public TeamMemberLocationModel(TeamMemberLocationDto dto)
    {
        UserId = dto.UserId;
        Name = dto.Name;
        ProfileImage = dto.ProfileImage;
        PhoneNumber = dto.PhoneNumber;
        CurrentVisit = dto.CurrentVisit;
        History = dto.History;
        IsActive = dto.IsActive;
        LastSeenUtc = dto.LastSeenUtc;
        IsOnSite = dto.IsOnSite;
        IsOverdue = dto.IsOverdue;
        TeamNames = dto.TeamNames;
        CompanyMembershipStatus = dto.CompanyMembershipStatus;
        Expanded = false;
    }

    public bool Expanded { get; set; }
}
