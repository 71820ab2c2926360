/*
 * Ties one property type, a FarmType value, to its groups of risk templates.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Risk.RiskTemplates;

public class RiskTemplatesForPropertyTypeDto
{
    public FarmType PropertyType { get; set; }
    public List<RiskTemplateGroupDto> RiskTemplateGroups { get; set; }
}
