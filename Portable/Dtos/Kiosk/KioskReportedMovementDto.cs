/*
 * Carries a movement reported at a kiosk: monitoring company, kiosk user, optional source and
 * destination properties, string tags, creation time and notes.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.Kiosk;

public class KioskReportedMovementDto
{
    public long MonitoringCompanyId { get; set; }
    public long KioskUserId { get; set; }
    public long? SourcePropertyId { get; set; }
    /// <summary>
    /// Only the source has an industry id here; the destination is given by property id alone.
    /// </summary>
    public string SourcePropertyIndustryId { get; set; }
    public long? DestinationPropertyId { get; set; }
    public Dictionary<string, string> Tags { get; set; }
    public DateTime CreatedUtc { get; set; }
    public string Notes { get; set; }
}
