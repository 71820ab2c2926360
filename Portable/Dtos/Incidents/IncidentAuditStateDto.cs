/*
 * Holds a flat snapshot of an incident's fields for one audit entry. Unlike IncidentDto, it keeps
 * manager, property and company as an id plus a name. It stores the location as separate Lat and
 * Lng numbers, keeps images and files only as counts, and holds linked tasks and risks as tuples.
 * It has no OtherContributingFactors and no phone country code.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;

namespace Portable.Dtos.Incidents;

public class IncidentAuditStateDto
{
    public IncidentStatus Status { get; set; }
    public long? ManagerId { get; set; }
    public string ManagerName { get; set; }
    public long? PropertyId { get; set; }
    public string PropertyName { get; set; }
    public long? CompanyId { get; set; }
    public string CompanyName { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public DateTime IncidentOccurredUtc { get; set; }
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
    public string PersonFirstName { get; set; }
    public string PersonLastName { get; set; }
    public string PersonPhoneNumber { get; set; }
    public IncidentEmploymentStatus PersonEmploymentStatus { get; set; }
    public IncidentHoursAtWorkType HoursAtWork { get; set; }
    /// <summary>
    /// Uses the same enum as AssessmentType in the other incident shapes, under a different name,
    /// so a mapper that matches by name would not pair them.
    /// </summary>
    public IncidentAssessmentType NeedsAssessment { get; set; }
    public IncidentHowSerious HowSerious { get; set; }
    public DateTime? ExpectedReturnToFullDutiesDate { get; set; }
    public int? DaysLost { get; set; }
    public bool IsThisALostTimeInjury { get; set; }
    public string LocationOnFarm { get; set; }
    /// <summary>
    /// Both coordinates are nullable, so a snapshot can have no point.
    /// </summary>
    public double? Lat { get; set; }
    public double? Lng { get; set; }
    public string InvestigationNotes { get; set; }
    /// <summary>
    /// Holds counts only; the snapshot keeps no image or file content.
    /// </summary>
    public int ImagesCount { get; set; }
    public int FilesCount { get; set; }
    /// <summary>
    /// Tuple element names exist only at compile time, so at runtime these members are Item1, Item2
    /// and Item3.
    /// </summary>
    public List<(long Id, string Label, bool IsChecked)> LinkedTasks { get; set; }
    /// <summary>
    /// The risk id is nullable and is paired with a combined number-and-title text.
    /// </summary>
    public List<(long? Id, string NumberAndTitle)> Risks { get; set; }
}
