/*
 * Summarises a property: its id and name, a company id and the owning company id, the connection
 * type, its feature flags, its group and counts of new risks and incidents.
 */
using BriroBex.Portable.Common.DataEnums;
using Portable.Dtos.FarmContent;

namespace Portable.Dtos.Properties;

public class PropertySummaryDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public long CompanyId { get; set; }
    public long OwningCompanyId { get; set; }
    public CompanyFarmConnectionType CompanyConnectionType { get; set; }
    public PropertyFeaturesDto Features { get; set; }
    public PropertyGroupDto PropertyGroup { get; set; }
    public int NumberOfNewRisks { get; set; }
    public int NumberOfNewIncidents { get; set; }
}
