/*
 * Wraps a list of TeamDto, null until set.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Teams;

public class TeamListDto
{
    public List<TeamDto> Teams { get; set; }
}
