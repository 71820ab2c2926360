/*
 * Wraps a list of rejected suggestions so several travel in one body.
 */
using System.Collections.Generic;

namespace Portable.Dtos.MonitoredProperties;

public class SuggestedPropertyRejectionListDto
{
    public List<SuggestedPropertyRejectionDto> RejectedSuggestions { get; set; }
}
