/*
 * Groups answer counts per question for one date, with that date's movement report count.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.OsiCompanies;

public class MovementQuestionCountsForDateDto
{
    public DateTime Date { get; set; }
    public uint MovementReportCount { get; set; }
    public List<QuestionDto> Questions { get; set; }
}
