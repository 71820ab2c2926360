/*
 * Wraps a TasksFilterDto with a reporting time, a time zone string and switches for CSV output and
 * photos.
 */
using System;

namespace Portable.Dtos.Tasks;

public class GetTaskReportDto
{
    public TasksFilterDto TasksFilter { get; set; }
    public DateTime ReportingDateTime { get; set; }
    public string TimeZone { get; set; }
    public bool IsRequestingCsv { get; set; }
    public bool IncludePhotos { get; set; }
}
