/*
 * Wraps a movement form's questions; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class GetMovementFormTemplateDto
{
    public List<GetFormTemplateQuestionDto> Questions { get; set; } = new();
}
