namespace Portable.Dtos.Monitor;

/// <summary>
/// A question of a movement form as the back end returns it.
/// </summary>
public class GetFormTemplateQuestionDto : FormTemplateQuestionDto
{
}
