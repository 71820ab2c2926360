/*
 * Reports a company's subscription level, country code, paid and used property licence counts and
 * each property's paid status; the property list starts empty rather than null.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Subscription;

namespace Portable.Dtos.Subscription;

public class CompanySubscriptionDetailsDto
{
    public PropertySubscriptionLevel PropertySubscriptionLevel { get; set; }
    public string CompanyCountryDualCode { get; set; }
    public int NumPaidPropertyLicences { get; set; }
    public int NumUsedPropertyLicenses { get; set; }
    public List<PropertyPaidStatusDto> Properties { get; set; } = new();
}
