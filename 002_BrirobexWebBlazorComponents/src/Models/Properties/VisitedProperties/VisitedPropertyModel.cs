/*
 * Flat view model of a visited property, built from its DTO by the static ToModel mapper.
 */
using Portable.Dtos.Users;
using Portable.Dtos.VisitedProperties;

namespace Brirobex.WebBlazor.Components.Models.Properties.VisitedProperties;

public class VisitedPropertyModel
{
    public long PropertyId { get; set; }
    public string? PropertyName { get; set; }
    public string? PropertyAddress { get; set; }
    public bool IsPublicProperty { get; set; }
    public ContactDto? PropertyContact { get; set; }
    public ContactDto? CompanyContact { get; set; }

    /// <summary>
    /// Copies each DTO field one to one, including both contact values, without checks; a null dto
    /// throws on the first member access.
    /// </summary>
    public static VisitedPropertyModel ToModel(VisitedPropertyDto dto)
    {
        return new VisitedPropertyModel
        {
            PropertyId = dto.PropertyId,
            PropertyName = dto.PropertyName,
            PropertyAddress = dto.PropertyAddress,
            IsPublicProperty = dto.IsPublicProperty,
            PropertyContact = dto.PropertyContact,
            CompanyContact = dto.CompanyContact
        };
    }
}
