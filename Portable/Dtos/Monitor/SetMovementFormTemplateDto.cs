/*
 * Pairs a company id with the list of form template questions to set for it.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class SetMovementFormTemplateDto
{
    public long CompanyId { get; set; }
    public List<FormTemplateQuestionDto> Questions { get; set; }
}
