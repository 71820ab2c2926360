/*
 * Gives one reason type for a suggestion, with an optional similar property id.
 */
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos.MonitoredProperties;

public class SuggestedPropertyReasonDto
{
    public SuggestedPropertyReasonType ReasonType { get; set; }
    public long? SimilarPropertyId { get; set; }
}
