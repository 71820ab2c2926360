/*
 * Wraps a list of company admin ids.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Monitor.OsiDetails;

public class CompanyAdminIdList
{
    public List<long> CompanyAdminIds { get; set; }
}
