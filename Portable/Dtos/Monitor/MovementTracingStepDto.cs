/*
 * Carries one step of a movement trace: movement id, a user id string, time, type, source and
 * destination places, tags and notes, plus optional back, forward and shortest-path step numbers.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Monitor;

public class MovementTracingStepDto
{
    public long MovementId { get; set; }
    public string ObfuscatedUserId { get; set; }
    public DateTime DateTimeUtc { get; set; }
    public OsiConnectionType MovementType { get; set; }
    public MovementPropertyIdDto SourceProperty { get; set; }
    public MovementPropertyIdDto DestinationProperty { get; set; }
    /// <summary>
    /// Maps each tag key to a list of values, unlike the single-value tags of uploads and reports.
    /// </summary>
    public Dictionary<string, List<string>> Tags { get; set; }
    public string Notes { get; set; }
    public int? BackStep { get; set; }
    public int? ForwardStep { get; set; }
    public int? ShortestPathStep { get; set; }
}
