/*
 * Lists a property's switches: whether it is public and paid, and which features are enabled, from
 * risks and incidents to kiosk, rules, emergency plan and jobs.
 */
namespace Portable.Dtos.Properties;

public class PropertyFeaturesDto
{
    public bool IsPublicProperty { get; set; }
    public bool IsPaid { get; set; }
    public bool IsRisksFeatureEnabled { get; set; }
    public bool IsIncidentsFeatureEnabled { get; set; }
    public bool IsCheckInQuestionsFeatureEnabled { get; set; }
    public bool IsVisitorInductionsFeatureEnabled { get; set; }
    public bool IsKioskFeatureEnabled { get; set; }
    public bool IsPropertyRulesFeatureEnabled { get; set; }
    public bool IsEmergencyPlanFeatureEnabled { get; set; }
    public bool IsPropertyJobsFeatureEnabled { get; set; }
}
