/*
 * A property's id, name, address and public flag, with two ContactDto entries: one for the
 * property and one for a company.
 */
using Portable.Dtos.Users;

namespace Portable.Dtos.VisitedProperties;

public class VisitedPropertyDto
{
    public long PropertyId { get; set; }
    public string PropertyName { get; set; }
    public string PropertyAddress { get; set; }
    public bool IsPublicProperty { get; set; }
    public ContactDto PropertyContact { get; set; }
    public ContactDto CompanyContact { get; set; }
}
