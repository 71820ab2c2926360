/*
 * Describes a company for system maintenance: its id, name, billing id and country, subscription
 * level and licence count, paid and used seat counts, SMS limit, warn and sent values, trial
 * window, admin ids and feature flags.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Subscription;

namespace Portable.Dtos.SystemMaintenance;

public class CompanyDetailsForSystemDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string ChargeBeeId { get; set; }
    public string CountryCode { get; set; }
    public PropertySubscriptionLevel PropertySubscriptionLevel { get; set; }
    public int NumPaidPropertyLicences { get; set; }
    public int NumEtdCallerSeatsPaid { get; set; }
    public int NumEtdCallerSeatsUsed { get; set; }
    public int NumTeamLocatorSeatsPaid { get; set; }
    public int NumTeamLocatorSeatsUsed { get; set; }
    public int SmsLimit { get; set; }
    public int SmsWarn { get; set; }
    public int SmsSent { get; set; }
    /// <summary>
    /// Both trial times are nullable, so a company may have no trial recorded.
    /// </summary>
    public DateTime? TrialStartUtc { get; set; }
    public DateTime? TrialEndUtc { get; set; }
    /// <summary>
    /// Starts empty rather than null, so it can be enumerated without a check.
    /// </summary>
    public List<long> CompanyAdminIds { get; set; } = new();
    public bool IsCheckInQuestionsEnabled { get; set; }
    public bool IsCompanyDocumentsPremium { get; set; }
    public bool IsEndOfDayNotificationsEnabled { get; set; }
    public bool IsOsiEnabled { get; set; }
    public bool IsPropertyRequiredInIncident { get; set; }
    public bool IsTasksOnWebEnabled { get; set; }
}
