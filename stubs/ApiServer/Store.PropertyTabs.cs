// Stand-in back end: what a property's tabs keep: its rules, check-in questions, jobs, the
// teams' per-property settings, each company's contact for the property and its visitors' inductions. Which tabs are unlocked follows from
// the property's licence (none is paid for: billing stays unpaid) and from the switches a system admin sets on
// the owning company.
using System.Collections.Generic;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace ApiServer;

public partial class Store
{
    public Dictionary<long, PropertyRulesDto> PropertyRules { get; } = new();
    public Dictionary<long, List<CheckInQuestionDto>> PropertyQuestions { get; } = new();
    /// <summary>The ids (from the system admins' job list) each property picked, by property id.</summary>
    public Dictionary<long, List<long>> PropertyJobIds { get; } = new();
    /// <summary>A team member's property admin and notification settings on one property.</summary>
    public Dictionary<(long PropertyId, long TeamMembershipId), PropertyTeamMemberSetting> PropertyTeamMemberSettings { get; } = new();
    /// <summary>The user each company named as its contact for a property.</summary>
    public Dictionary<(long PropertyId, long CompanyId), long> PropertyCompanyContacts { get; } = new();
    /// <summary>
    /// Properties with a paid licence. Billing answers stay unpaid, so nothing in the server adds to this; only a
    /// test's own call does.
    /// </summary>
    public HashSet<long> PaidPropertyIds { get; } = new();
    /// <summary>
    /// Companies whose plan has company incidents. Billing answers stay unpaid, so nothing in the server adds to
    /// this; only a test's own call does.
    /// </summary>
    public HashSet<long> IncidentsPlanCompanyIds { get; } = new();
    /// <summary>Who marked a visitor as inducted on a property, and when, by property and visiting user.</summary>
    public Dictionary<(long PropertyId, long UserId), (long ByUserId, System.DateTime AtUtc)> VisitorInductions { get; } = new();

    /// <summary>
    /// The features a property's tabs unlock: paid features follow its licence, check-in questions the system
    /// admin's switch on the owning company (or a paid licence, as its locked tab says), and the kiosk comes with a
    /// public property.
    /// </summary>
    public PropertyFeaturesDto PropertyFeatures(PropertyRecord property)
    {
        var isPaid = PaidPropertyIds.Contains(property.Id);
        return new PropertyFeaturesDto
        {
            IsPublicProperty = property.IsPublic,
            IsPaid = isPaid,
            IsRisksFeatureEnabled = isPaid,
            IsIncidentsFeatureEnabled = isPaid,
            IsPropertyRulesFeatureEnabled = isPaid,
            IsEmergencyPlanFeatureEnabled = isPaid,
            IsPropertyJobsFeatureEnabled = isPaid,
            IsVisitorInductionsFeatureEnabled = isPaid,
            IsCheckInQuestionsFeatureEnabled = isPaid || SystemCompanyFeatures.TryGetValue(property.OwningCompanyId, out var switches) && switches.IsCheckInQuestionsEnabled,
            IsKioskFeatureEnabled = property.IsPublic,
        };
    }
}

public class PropertyTeamMemberSetting
{
    public bool IsPropertyAdmin { get; set; }
    public bool IsCheckInNotificationsDisabled { get; set; }
}
