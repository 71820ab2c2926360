/*
 * Extends TeamMemberVisitDto with the property id, a name, team name and ids, an optional
 * TimeOverdue span and check-in answers, so each history row is a visit together with its context.
 */
using System;
using System.Collections.Generic;
using Portable.Dtos.Kiosk;

namespace Portable.Dtos.Teams;

public class TeamMemberVisitHistoryDto : TeamMemberVisitDto
{
    public long PropertyId { get; set; }
    public string Name { get; set; }
    public string TeamName { get; set; }
    public List<long> TeamIds { get; set; }
    public TimeSpan? TimeOverdue { get; set; }
    public List<CheckInAnswerDto> QuestionAnswers { get; set; }
    public bool CompanyHasCheckInQuestions { get; set; }
}
