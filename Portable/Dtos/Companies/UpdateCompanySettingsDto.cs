/*
 * Company settings to save. It matches GetCompanySettingsDto except for the images. Logo and
 * avatar each come as a Changed flag beside an ImageToAddDto rather than an ImageDto, and there
 * are no feature flags.
 */
using System;
using BriroBex.Portable.Common.DataEnums.Tasks;
using Portable.Dtos.Images;

namespace Portable.Dtos.Companies;

public class UpdateCompanySettingsDto
{
    public string CompanyName { get; set; }
    public string CompanyDescription { get; set; }
    public bool LogoChanged { get; set; }
    public ImageToAddDto LogoToAdd { get; set; }
    public bool AvatarChanged { get; set; }
    public ImageToAddDto AvatarToAdd { get; set; }
    public TimeSpan? EndOfDayTime { get; set; }
    public TaskRecurrencePeriod IncidentEmailsPeriod { get; set; }
    public int IncidentEmailsPeriodMultiplier { get; set; }
}
