/*
 * Carries one row of an incident list. It holds company and property ids with the property name
 * and time zone, company and paid flags, title, incident types with their Other texts, reported
 * and reviewed dates, reporter, manager and status. It implements IIncidentDataForLocalizedTitle.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums.Incidents;
using BriroBex.Portable.Common.Interfaces;
using Portable.Dtos.User;

namespace Portable.Dtos.Incidents;

public class IncidentListDto : IIncidentDataForLocalizedTitle
{
    public long Id { get; set; }
    public long? CompanyId { get; set; }
    public long? PropertyId { get; set; }
    public string PropertyName { get; set; }
    /// <summary>
    /// This is named PropertyTimezone here but TimeZone in IncidentDto.
    /// </summary>
    public string PropertyTimezone { get; set; }
    public bool IsCompanyIncident { get; set; }
    public bool IsPaid { get; set; }
    public string Title { get; set; }
    public List<IncidentType> IncidentTypes { get; set; }
    public string OtherIncidentType { get; set; }
    public List<IncidentInjuryType> InjuryTypes { get; set; }
    public string OtherInjuryType { get; set; }
    public string EquipmentOrAssetType { get; set; }
    public string VehicleType { get; set; }
    /// <summary>
    /// These are named DateReportedUtc and DateReviewedUtc here, where IncidentDto uses ReportedUtc
    /// and ReviewedUtc; the review date is nullable in both.
    /// </summary>
    public DateTime DateReportedUtc { get; set; }
    public DateTime? DateReviewedUtc { get; set; }
    public BasicUserProfileDto Reporter { get; set; }
    public BasicUserProfileDto Manager { get; set; }
    public IncidentStatus Status { get; set; }
}
