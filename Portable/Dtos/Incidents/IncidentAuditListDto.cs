/*
 * Wraps a list of incident audit entries.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Incidents;

public class IncidentAuditListDto
{
    public List<IncidentAuditDto> IncidentAudits { get; set; }
}
