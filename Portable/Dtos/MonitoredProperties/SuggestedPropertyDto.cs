/*
 * Describes a stored suggested property: its id, the suggesting company, contact details, optional
 * coordinates, industry id and the reasons attached to it.
 */
using System.Collections.Generic;

namespace Portable.Dtos.MonitoredProperties;

public class SuggestedPropertyDto
{
    public long Id { get; set; }
    public long SuggestingCompanyId { get; set; }
    public string PropertyName { get; set; }
    public string PropertyAddress { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public string IndustryId { get; set; }
    /// <summary>
    /// Each reason has a type and may point to a similar property.
    /// </summary>
    public List<SuggestedPropertyReasonDto> Reasons { get; set; }
}
