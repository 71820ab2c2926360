/*
 * Sets a company's feature flags, from check-in questions to tasks on web, along with its paid
 * seat counts for two seat kinds and its SMS limit and warn values.
 */
namespace Portable.Dtos.SystemMaintenance;

public class SystemCompanyFeaturesUpdateDto
{
    public bool IsCheckInQuestionsEnabled { get; set; }
    public bool IsCompanyDocumentsSharingEnabled { get; set; }
    public bool IsEndOfDayNotificationsEnabled { get; set; }
    public bool IsOsiEnabled { get; set; }
    public bool IsPropertyRequiredInIncident { get; set; }
    public bool IsTasksOnWebEnabled { get; set; }
    public int NumEtdCallerSeatsPaid { get; set; }
    public int NumTeamLocatorSeatsPaid { get; set; }
    public int SmsLimit { get; set; }
    public int SmsWarn { get; set; }
}
