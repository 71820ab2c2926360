/*
 * Extends ContactDto with an id, two optional times and three lists, for company jobs, recent jobs
 * and earlier check-in answers, each starting empty.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.Users;

public class KioskUserDto : ContactDto
{
    public long Id { get; set; }
    public DateTime? InductionLastUpdatedUtc { get; set; }
    public DateTime? LastCheckInAtPropertyUtc { get; set; }
    public List<JobDto> ActiveCompanyJobs { get; set; } = new();
    public List<JobDto> RecentJobs { get; set; } = new();
    public List<PreviousQuestionAnswerDto> PreviousQuestionAnswers { get; set; } = new();
}
