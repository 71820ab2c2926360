/*
 * Builds the kiosk's view of a user from a KioskUserDto and returns null for null input. Previous
 * answers are copied into QuestionAnswerModel items.
 */
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Brirobex.WebBlazor.Components.Models.Users;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class KioskUserDtoExtensions
{
    public static KioskUserModel? ToModel(this KioskUserDto? dto)
    {
        if (dto == null)
        {
            return null;
        }

        return new KioskUserModel
        {
            Id = dto.Id,
            PhoneNumber = dto.PhoneNumber,
            EmailAddress = dto.Email,
            Name = dto.FirstName + " " + dto.LastName,
            LastInductionUtc =  dto.InductionLastUpdatedUtc,
            LastCheckInUtc  = dto.LastCheckInAtPropertyUtc,
            ActiveCompanyJobs = dto.ActiveCompanyJobs,
            RecentJobs = dto.RecentJobs,
            QuestionAnswers = dto.PreviousQuestionAnswers.Select(a => new QuestionAnswerModel
            {
                QuestionId = a.QuestionId,
                SelectedOption =  a.SelectedOption,
                PreviousAnswerWasNotifiable = a.IsNotifiableAnswer
            }).ToList()
        };
    }
}
