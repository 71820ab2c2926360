/*
 * Carries a new incident report. It covers where and when the incident happened, the manager, the
 * status, and the incident, injury, equipment and vehicle details. It also holds the person
 * involved, assessment and lost-time figures, and attachments. Images and files travel as raw
 * bytes, while linked tasks and risks use the same shapes as IncidentDto.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;
using GeoJSON.Net.Feature;
using Portable.Dtos.BulkUpload;
using Portable.Dtos.Images;
using Portable.Dtos.User;

namespace Portable.Dtos.Incidents;

public class CreateIncidentDto
{
    /// <summary>
    /// ForCompanyId and PropertyId are both nullable, so a report can name a company, a property or
    /// neither.
    /// </summary>
    public long? ForCompanyId { get; set; }
    public long? PropertyId { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string LocationOnFarm { get; set; }
    /// <summary>
    /// Holds the point as a GeoJSON feature, alongside the free-text LocationOnFarm.
    /// </summary>
    public Feature Location { get; set; }
    /// <summary>
    /// These are two separate times, one for when the incident happened and one for when it was
    /// captured, and both are named as UTC.
    /// </summary>
    public DateTime IncidentOccurredUtc { get; set; }
    public DateTime CapturedUtc { get; set; }
    public bool SendAlertsToCompanyAdmins { get; set; }
    public IncidentManagerDto Manager { get; set; }
    public IncidentStatus Status { get; set; }
    public bool IsArchived { get; set; }
    /// <summary>
    /// Each list of enum choices here is paired with a free-text Other field.
    /// </summary>
    public List<IncidentType> IncidentTypes { get; set; }
    public string OtherIncidentType { get; set; }
    public List<IncidentInjuryType> InjuryTypes { get; set; }
    public string OtherInjuryType { get; set; }
    public string EquipmentOrAssetType { get; set; }
    public string VehicleType { get; set; }
    public List<IncidentBodyLocationOfInjury> LocationsOnBody { get; set; }
    public string EquipmentOrAssetAffectedParts { get; set; }
    public string VehicleAffectedParts { get; set; }
    public InjurySeverity InjurySeverity { get; set; }
    public IncidentDamageSeverityOrTheft EquipmentOrAssetSeverityOrTheft { get; set; }
    public IncidentDamageSeverityOrTheft VehicleSeverityOrTheft { get; set; }
    public bool IsNotifiableEvent { get; set; }
    public List<IncidentContributingFactor> ContributingFactors { get; set; }
    public string OtherContributingFactors { get; set; }
    public string PersonFirstName { get; set; }
    public string PersonLastName { get; set; }
    /// <summary>
    /// The phone country code is kept apart from the number.
    /// </summary>
    public string PersonPhoneCountryCode { get; set; }
    public string PersonPhoneNumber { get; set; }
    public IncidentEmploymentStatus PersonEmploymentStatus { get; set; }
    public IncidentHoursAtWorkType HoursAtWork { get; set; }
    public IncidentAssessmentType AssessmentType { get; set; }
    public IncidentHowSerious HowSerious { get; set; }
    /// <summary>
    /// The return date and days lost are nullable and may be left unknown. IsThisALostTimeInjury is
    /// a separate flag and is not derived from them here.
    /// </summary>
    public DateTime? ExpectedReturnToFullDutiesDate { get; set; }
    public int? DaysLost { get; set; }
    public bool IsThisALostTimeInjury { get; set; }
    public string InvestigationNotes { get; set; }
    /// <summary>
    /// Attachments are raw uploads: ImageToAddDto carries bytes and a sequence, and FileUploadDto
    /// carries a name and bytes.
    /// </summary>
    public List<ImageToAddDto> Images { get; set; }
    public List<FileUploadDto> Files { get; set; }
    public List<LinkedTaskDto> LinkedTasks { get; set; }
    public List<IncidentRiskDto> IncidentRisks { get; set; }
}
