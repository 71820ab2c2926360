/*
 * Builds a model from a team member visit history DTO by copying its fields and deriving
 * CompanyHasCheckInQuestions from the DTO's answers.
 */
using MudBlazor;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Models.Teams;

public class TeamMemberVisitHistoryModel : TeamMemberVisitHistoryDto
{
    public TeamMemberVisitHistoryModel(TeamMemberVisitHistoryDto dto)
    {
        PropertyId = dto.PropertyId;
        Name = dto.Name;
        PropertyLocatedAt = dto.PropertyLocatedAt;
        VisitComment = dto.VisitComment;
        JobName = dto.JobName;
        OtherJobComment = dto.OtherJobComment;
        StartTimeUtc = dto.StartTimeUtc;
        EndTimeUtc = dto.EndTimeUtc;
        ArrivalTimeUtc = dto.ArrivalTimeUtc;
        CheckInTimeUtc = dto.CheckInTimeUtc;
        EtdTimeUtc = dto.EtdTimeUtc;
        TimeOverdue = dto.TimeOverdue;
        TeamName = dto.TeamName;
        PropertyTimezone = dto.PropertyTimezone;
        QuestionAnswers = dto.QuestionAnswers;
        // This is true when the DTO has at least one question answer; for example, 0 answers gives
        // false. dto.QuestionAnswers must be non-null, or reading Count throws.
        CompanyHasCheckInQuestions = dto.QuestionAnswers.Count > 0;
        TeamIds = dto.TeamIds;
    }
}
