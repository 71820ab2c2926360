using System.Collections.Generic;
using System.Linq;
using Portable.Dtos.SystemMaintenance.Jobs;

namespace Portable.Dtos.Extensions;

public static class JobListDtoExtensions
{
    /// <summary>
    /// One editable row per job, none marked for deletion.
    /// </summary>
    public static List<JobUpdateDto> ToJobUpdateDto(this JobListDto dto)
    {
        return dto.Jobs
            .Select(j => new JobUpdateDto { Id = j.Id, Name = j.Name, IsHighRisk = j.IsHighRisk })
            .ToList();
    }
}
