/*
 * Holds the full job list and the selected jobs, both starting empty.
 */
using System.Collections.Generic;

namespace Portable.Dtos;

public class SelectedJobsDto
{
    public List<JobDto> JobMasterList { get; set; } = new();
    public List<JobDto> SelectedJobs { get; set; } = new();
}
