/*
 * Requests a connection trace for one company over a UTC time window. It starts from chosen places
 * of interest and is limited to the given movement types and a maximum duration.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Monitor;

public class ConnectionTraceRequestDto
{
    public long CompanyId { get; set; }
    /// <summary>
    /// MovementPropertyIdDto is a record, so two entries are equal only when both of their ids
    /// match.
    /// </summary>
    public List<MovementPropertyIdDto> PropertiesOfInterest { get; set; }
    public DateTime MinTimeUtc { get; set; }
    public DateTime MaxTimeUtc { get; set; }
    public List<OsiConnectionType> MovementTypes { get; set; }
    public TimeSpan MaxDuration { get; set; }
}
