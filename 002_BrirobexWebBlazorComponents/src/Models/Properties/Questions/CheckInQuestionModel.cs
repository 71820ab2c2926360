/*
 * Edit model for a check-in question whose name and text must pass required-string validators
 * capped at 50 and 1000 characters. IsValid runs both validators on the current values, and Copy
 * makes a shallow copy that shares the Option and QuestionTypeAndOptions instances.
 */
using Brirobex.WebBlazor.Components.Helpers;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Models.Properties.Questions;

public class CheckInQuestionModel
{
    private const int MaxQuestionNameLength = 50;
    private const int MaxQuestionTextLength = 1000;

    public long Id { get; set; }

    public string Name { get; set; }

    public string Text { get; set; }

    public Option NotifyOnOption { get; set; }

    public QuestionTypeAndOptions SelectedQuestionType { get; set; }

    public bool IsValid()
    {
        // A validator returns null when there is no error, so valid means both return null.
        return this.GetNameErrors(this.Name) == null && this.GetTextErrors(Text) == null;
    }

    /// <summary>
    /// Each access builds a new validator function from the length cap.
    /// </summary>
    public Func<string, string> GetNameErrors => CommonValidators.RequiredStringWithMaxLengthValidator(MaxQuestionNameLength);

    public Func<string, string> GetTextErrors => CommonValidators.RequiredStringWithMaxLengthValidator(MaxQuestionTextLength);

    public CheckInQuestionModel Copy()
    {
        return new CheckInQuestionModel
        {
            Id = this.Id,
            Name = this.Name,
            Text = this.Text,
            NotifyOnOption = this.NotifyOnOption,
            SelectedQuestionType = this.SelectedQuestionType,
        };
    }
}

public class Option
{
    public string DisplayName { get; set; }

    public YesOrNoOption YesOrNoOption { get; set; }
}

public class QuestionTypeAndOptions
{
    public QuestionType QuestionType { get; set; }

    public string DisplayName { get; set; }

    public List<Option> Options { get; set; } = new();
}
