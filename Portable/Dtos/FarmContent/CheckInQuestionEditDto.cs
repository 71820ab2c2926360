/*
 * Carries the editable fields of a check-in question; unlike the read shape, it adds a question
 * type and has no id.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.FarmContent;

public class CheckInQuestionEditDto
{
    public string Name { get; set; }
    public string Text { get; set; }
    public QuestionType QuestionType { get; set; }
    public YesOrNoOption NotifyOnYesNo { get; set; }
    public int OrderNum { get; set; }
}
