/*
 * Wraps a list of jobs that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance.Jobs;

public class JobListDto
{
    public List<JobDto> Jobs { get; set; } = new();
}
