/*
 * Describes one step of a traced movement for display: the movement's id, time, type, source and
 * destination properties with popup HTML for each, notes and tags, plus flags for an open dropdown
 * and open popups. Back, forward and shortest-path step numbers are all optional.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Components.Models;

public class MovementTracingStepModel
{
    internal bool DropDownOpen { get; set; }
    internal bool SourcePropertyPopupOpen { get; set; }
    internal bool DestinationPropertyPopupOpen { get; set; }
    internal long MovementId { get; set; }
    internal string? ObfuscatedUserId { get; set; }
    internal DateTime? DateTimeUtc { get; set; }
    internal OsiConnectionType? MovementType { get; set; }
    internal MovementPropertyIdDto? SourceProperty { get; set; }
    internal string? SourcePropertyPopupHtml { get; set; }
    internal MovementPropertyIdDto? DestinationProperty { get; set; }
    internal string? DestinationPropertyPopupHtml { get; set; }
    internal string? Notes { get; set; }
    internal int? BackStep { get; set; }
    internal int? ForwardStep { get; set; }
    /// <summary>
    /// ShortestPathStep is public while the other members are internal, so it is the only one
    /// readable outside this assembly.
    /// </summary>
    public int? ShortestPathStep { get; set; }
    /// <summary>
    /// Tags maps each key to a list of values and starts empty, so entries can be added without a
    /// null check.
    /// </summary>
    internal Dictionary<string, List<string>> Tags { get; set; } = new Dictionary<string, List<string>>();
}
