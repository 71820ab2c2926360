/*
 * Describes one company's access to a property: property id, name and address, company id and
 * name, an admin email and the connection type.
 */
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos.SystemMaintenance;

public class PropertyAccessDto
{
    public long PropertyId { get; set; }
    public string PropertyName { get; set; }
    public string PropertyAddress { get; set; }
    public long CompanyId { get; set; }
    public string CompanyName { get; set; }
    public string AdminEmail { get; set; }
    public CompanyFarmConnectionType ConnectionType { get; set; }
}
