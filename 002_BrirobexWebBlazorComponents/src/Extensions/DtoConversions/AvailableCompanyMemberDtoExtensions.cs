/*
 * Converts between the selectable company member model and its DTO in both directions, copying the
 * membership id and mapping Name to FullName; a null input yields null either way.
 */
using Portable.Dtos.Teams;
using Brirobex.WebBlazor.Components.Models.Users;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class AvailableCompanyMemberDtoExtensions
{
    public static AvailableCompanyMemberDto? ToDto(this SelectableCompanyMember? model)
    {
        if (model is null)
        {
            return null;
        }

        return new AvailableCompanyMemberDto
        {
            CompanyMembershipId = model.CompanyMembershipId,
            FullName = model.Name
        };
    }
    /// <summary>
    /// Inverse of ToDto, so a round trip keeps both id and name.
    /// </summary>
    public static SelectableCompanyMember? ToModel(this AvailableCompanyMemberDto? dto)
    {
        if (dto is null)
        {
            return null;
        }

        return new SelectableCompanyMember
        {
            CompanyMembershipId = dto.CompanyMembershipId,
            Name = dto.FullName
        };
    }
}
