using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Users;

/// <summary>
/// An answer the user gave to a check-in question on an earlier visit.
/// </summary>
public class PreviousQuestionAnswerDto
{
    public long QuestionId { get; set; }
    public YesOrNoOption SelectedOption { get; set; }
    public bool IsNotifiableAnswer { get; set; }
}
