/*
 * Carries a monitoring company id with a list of job ids.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class MonitoringCompanyJobIdsDto
{
    public long MonitoringCompanyId { get; set; }
    public List<long> JobIds { get; set; }
}
