/*
 * Wraps a list of VisitedPropertyDto, null until set.
 */
using System.Collections.Generic;

namespace Portable.Dtos.VisitedProperties;

public class VisitedPropertiesDto
{
    public List<VisitedPropertyDto> VisitedProperties { get; set; }
}
