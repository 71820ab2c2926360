namespace Shared.Tools;

/// <summary>
/// How a user came to have a company when registering on the web, as reported to analytics by name.
/// </summary>
public enum OnboardingPathwayType
{
    WebRegistrationFindCompany,
    WebRegistrationAgentFindCompany,
    WebRegistrationBranchClaim,
    WebRegistrationManualCreation
}
