/*
 * Flags a sync of all companies or lists company ids; the list starts empty.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class CompaniesSubscriptionSyncDto
{
    public bool IsSyncAllCompanies { get; set; }
    public List<long> CompanyIds { get; set; } = new();
}
