/*
 * Company settings as read: name and description, logo and avatar images, and flags for OSI
 * company status and the end-of-day notifications feature.
 */
using System;
using BriroBex.Portable.Common.DataEnums.Tasks;
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class GetCompanySettingsDto
{
    public string CompanyName { get; set; }
    public string CompanyDescription { get; set; }
    public ImageDto Logo { get; set; }
    public ImageDto CompanyAvatar { get; set; }
    public bool IsOsiCompany { get; set; }
    public bool IsEndOfDayNotificationsFeatureEnabled { get; set; }
    /// <summary>
    /// Nullable, so a company can have no end-of-day time set.
    /// </summary>
    public TimeSpan? EndOfDayTime { get; set; }
    /// <summary>
    /// IncidentEmailsPeriod and its integer multiplier travel as a pair, mirrored in
    /// UpdateCompanySettingsDto.
    /// </summary>
    public TaskRecurrencePeriod IncidentEmailsPeriod { get; set; }
    public int IncidentEmailsPeriodMultiplier { get; set; }
}
