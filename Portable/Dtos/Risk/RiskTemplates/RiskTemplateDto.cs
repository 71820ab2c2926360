/*
 * Gives a risk template's title, description, type, likelihood and potential harm, with its list
 * of mitigations.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Portable.Dtos.Risk.RiskTemplates;

public class RiskTemplateDto
{
    public string Title { get; set; }
    public string Description { get; set; }
    public RiskType Type { get; set; }
    public RiskLikelihood Likelihood { get; set; }
    public RiskPotentialHarm PotentialHarm { get; set; }
    public List<RiskTemplateMitigationDto> Mitigations { get; set; }
}
