/*
 * Carries a reported movement for a monitoring company: source and destination, each by property
 * id and industry id, with string tags and notes.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class ReportedMovementDto
{
    public long MonitoringCompanyId { get; set; }
    /// <summary>
    /// Nullable here, unlike CreatedUtc on the kiosk movement.
    /// </summary>
    public DateTime? CreatedUtc { get; set; }
    public long? SourcePropertyId { get; set; }
    public string SourcePropertyIndustryId { get; set; }
    public long? DestinationPropertyId { get; set; }
    public string DestinationPropertyIndustryId { get; set; }
    public Dictionary<string, string> Tags { get; set; }
    public string Notes { get; set; }
}
