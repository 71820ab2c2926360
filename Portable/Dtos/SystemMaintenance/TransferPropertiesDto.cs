/*
 * Pairs a ContactEmail with a sequence of property ids; PropertyIds is null unless a caller sets
 * it.
 */
using System.Collections.Generic;

namespace Portable.Dtos.SystemMaintenance;

public class TransferPropertiesDto
{
    public string ContactEmail { get; set; }
    public IEnumerable<long> PropertyIds { get; set; }
}
