/*
 * A user's profile and company context. It inherits UserId, names and image from
 * BasicUserProfileDto and adds its own Id, an email address, account-wide role flags, the active
 * company and the list of companies, role flags for the active company or any company, feature
 * switches for the active company, and a trial stage.
 */
using System.Collections.Generic;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;
using Portable.Dtos.Subscription.Trials;

namespace Portable.Dtos.User;

public class UserInfoDto : BasicUserProfileDto
{
    /// <summary>
    /// A second id beside the inherited UserId; nothing in this class keeps the two equal.
    /// </summary>
    public long Id { get; set; }
    public string Email { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsSystemAdmin { get; set; }
    public bool IsSales { get; set; }
    public bool InternalBriroBexAdmin { get; set; }
    public bool IsGhosting { get; set; }
    public long? ActiveCompanyId { get; set; }
    /// <summary>
    /// Set separately from ActiveCompanyId, and this class does not keep the two in step.
    /// </summary>
    public CompanyForSwitcherDto ActiveCompany { get; set; }
    public List<CompanyForSwitcherDto> Companies { get; set; } = new();
    public bool IsCompanyAdmin { get; set; }
    public bool IsTeamLeader { get; set; }
    public bool IsActiveCompanyOsi { get; set; }
    public bool IsPropertyAdminInAnyTeamForActiveCompany { get; set; }
    public bool IsPropertyAdminInAnyTeamForAnyCompany { get; set; }
    public bool CanSeeVisitedProperties { get; set; }
    public bool ActiveCompanyHasTeamLocator { get; set; }
    public bool ActiveCompanyHasTasksOnWebEnabled { get; set; }
    public bool ActiveCompanyHasCompanyIncidentsEnabled { get; set; }
    public bool ActiveCompanyHasMonitoringCompany { get; set; }
    public bool ActiveCompanyHasApprovedMonitoringCompany { get; set; }
    public long? IdOfOsiCompanyRequestingToMonitorActiveCompany { get; set; }
    public TrialStage? CompanyTrialState { get; set; }
}
