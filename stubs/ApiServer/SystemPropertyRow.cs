// Stand-in back end: one property as the system administrators' pages show it (the access search and the
// property map), supplied by the properties part of the store through Store.SystemProperties.
using BriroBex.Portable.Common.DataEnums;

namespace ApiServer;

public class SystemPropertyRow
{
    public long PropertyId { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public long CompanyId { get; set; }
    public CompanyFarmConnectionType ConnectionType { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}
