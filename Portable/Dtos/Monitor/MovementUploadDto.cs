/*
 * Carries one uploaded movement. Source and destination each have an optional property id and an
 * industry id. It also holds the occurrence time, an optional start time, the movement type,
 * single-value tags and an optional user id.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Monitor;

public class MovementUploadDto
{
    public long? SourcePropertyId { get; set; }
    public string SourcePropertyIndustryId { get; set; }
    public long? DestinationPropertyId { get; set; }
    public string DestinationPropertyIndustryId { get; set; }
    /// <summary>
    /// OccuredUtc is always a value, while StartedUtc is nullable.
    /// </summary>
    public DateTime OccuredUtc { get; set; }
    public DateTime? StartedUtc { get; set; }
    public OsiConnectionType MovementType { get; set; }
    public Dictionary<string, string> Tags { get; set; }
    public long? UserId { get; set; }
}
