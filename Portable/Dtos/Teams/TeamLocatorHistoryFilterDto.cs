/*
 * Team and property id lists, a TimeFrame, two custom bounds and a sort order. The custom times
 * are plain DateTime values, so unset ones read as DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Teams;

public class TeamLocatorHistoryFilterDto
{
    public List<long> TeamIds { get; set; }
    public List<long> PropertyIds { get; set; }
    public TimeFrame TimeFrame { get; set; }
    public DateTime CustomStartTime { get; set; }
    public DateTime CustomEndTime { get; set; }
    public TeamLocatorSortOrder SortOrder { get; set; }
}
