/*
 * Holds the risk templates for each property type in one list.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk.RiskTemplates;

public class RiskTemplatesDto
{
    public List<RiskTemplatesForPropertyTypeDto> TemplatesForPropertyTypes { get; set; }
}
