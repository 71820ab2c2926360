/*
 * Carries one check-in answer, with its question's id, name and text copied in, plus a yes-or-no
 * answer and free text.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Kiosk;

public class CheckInAnswerDto
{
    public long QuestionId { get; set; }
    public string QuestionName { get; set; }
    public string QuestionText { get; set; }
    public YesOrNoOption AnswerYesOrNo { get; set; }
    public string AnswerText { get; set; }
}
