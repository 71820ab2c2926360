/*
 * Gives a property's id and name with the company's connection type to it.
 */
using BriroBex.Portable.Common.DataEnums;

namespace Portable.Dtos.Properties;

public class PropertyNameAndConnectionDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public CompanyFarmConnectionType CompanyFarmConnectionType { get; set; }
}
