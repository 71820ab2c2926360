/*
 * Groups several risk templates together in one list.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Risk.RiskTemplates;

public class RiskTemplateGroupDto
{
    public List<RiskTemplateDto> Templates { get; set; }
}
