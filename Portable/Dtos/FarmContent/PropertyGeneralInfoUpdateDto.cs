/*
 * Groups general info entries into add, update and delete lists. Each list starts empty, not null,
 * so callers can append to it directly.
 */
using System.Collections.Generic;

namespace Portable.Dtos.FarmContent;

public class PropertyGeneralInfoUpdateDto
{
    public List<PropertyGeneralInfoDto> ToAdd { get; set; } = new();
    public List<PropertyGeneralInfoDto> ToUpdate { get; set; } = new();
    public List<PropertyGeneralInfoDto> ToDelete { get; set; } = new();
}
