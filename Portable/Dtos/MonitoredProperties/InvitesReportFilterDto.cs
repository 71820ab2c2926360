/*
 * Filters the invites report by a single free-text search string.
 */
namespace Portable.Dtos.MonitoredProperties;

public class InvitesReportFilterDto
{
    public string SearchText { get; set; }
}
