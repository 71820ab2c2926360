/*
 * Wraps a list of job updates that starts empty rather than null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance.Jobs;

public class JobListUpdateDto
{
    public List<JobUpdateDto> Jobs { get; set; } = new();
}
