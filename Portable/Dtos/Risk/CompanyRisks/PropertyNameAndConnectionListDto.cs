/*
 * Wraps a list of property names with their company connection types.
 */
using System.Collections.Generic;
using Portable.Dtos.Properties;

namespace Portable.Dtos.Risk.CompanyRisks;

public class PropertyNameAndConnectionListDto
{
    public List<PropertyNameAndConnectionDto> PropertyNamesAndConnections { get; set; }
}
