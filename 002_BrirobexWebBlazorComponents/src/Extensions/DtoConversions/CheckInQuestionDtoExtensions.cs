/*
 * Maps check-in questions between DTOs and editable models. Loading picks the yes/no question type
 * from the supplied list and the option matching the DTO's notify setting; saving numbers the
 * questions by their position in the sequence.
 */
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.FarmContent;
using Brirobex.WebBlazor.Components.Models.Properties.Questions;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class CheckInQuestionDtoExtensions
{
    public static CheckInQuestionModel ToModel(this CheckInQuestionDto dto,
        IEnumerable<QuestionTypeAndOptions> availableQuestionTypes)
    {
        // Every question gets the YES_NO type whatever the DTO holds; if the list lacks it, both
        // type and option end up null.
        var qType = availableQuestionTypes.FirstOrDefault(t => t.QuestionType == QuestionType.YES_NO);
        var option = qType?.Options
            .FirstOrDefault(o => o.YesOrNoOption == dto.NotifyOnYesNo);
        
        return new CheckInQuestionModel()
        {
            Id = dto.Id,
            Name = dto.Name,
            SelectedQuestionType = qType,
            NotifyOnOption = option,
            Text = dto.Text
        };
    }

    public static IEnumerable<CheckInQuestionEditDto> ToEditDtoList(this IEnumerable<CheckInQuestionModel> models)
    {
        // OrderNum is the zero-based index, so reordering the models before the call changes the
        // saved order; a null NotifyOnOption becomes Unknown.
        return models.Select((q, i) => new CheckInQuestionEditDto()
        {
            Name = q.Name,
            Text = q.Text,
            QuestionType = q.SelectedQuestionType.QuestionType,
            NotifyOnYesNo = q.NotifyOnOption?.YesOrNoOption  ?? YesOrNoOption.Unknown,
            OrderNum = i,
        });
    }
}
