/*
 * Holds the description text of one mitigation in a risk template.
 */
namespace Portable.Dtos.Risk.RiskTemplates;

public class RiskTemplateMitigationDto
{
    public string Description { get; set; }
}
