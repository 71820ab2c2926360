/*
 * Names a suggestion being rejected and lists the reason types that go with it.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos.MonitoredProperties;

public class SuggestedPropertyRejectionDto
{
    public long SuggestionId { get; set; }
    public List<SuggestedPropertyReasonType> SuggestionReasons { get; set; }
}
