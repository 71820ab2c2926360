/*
 * Sets a company's property subscription level and lists properties whose paid status to update;
 * the list starts empty.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.DataEnums.Subscription;

namespace Portable.Dtos.Subscription;

public class CompanyPropertiesSubscriptionUpdateDto
{
    public PropertySubscriptionLevel PropertySubscriptionLevel { get; set; }
    public List<PropertyPaidStatusDto> PropertiesIsPaidToUpdate { get; set; } = new();
}
