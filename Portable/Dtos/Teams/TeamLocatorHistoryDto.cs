/*
 * Visit history rows paired with a list of properties; PropertiesFilterDto holds PropertyTextDto
 * items, not a filter object.
 */
using System.Collections.Generic;
using Portable.Dtos.Properties;

namespace Portable.Dtos.Teams;

public class TeamLocatorHistoryDto
{
    public List<TeamMemberVisitHistoryDto> Histories { get; set; }
    public List<PropertyTextDto> PropertiesFilterDto { get; set; }
}
