/*
 * Builds a group card from a property group DTO and the property cards given for it, and tests
 * group cards against a text filter.
 */
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyGroupDtoExtensions
{
    public static PropertyGroupCardDto? ToCardModel(this PropertyGroupDto? dto, IEnumerable<PropertyCardDto>? properties)
    {
        if (dto == null)
        {
            return null;
        }

        return new PropertyGroupCardDto
        {
            Id = dto.GroupId,
            Properties = properties?.ToList() ?? new List<PropertyCardDto>(),
            GroupName = dto.GroupName
        };
    }

    internal static bool MatchesFilter(this PropertyGroupCardDto group, string filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
        {
            return true;
        }

        // A group matches when its name matches or when any one of its property cards matches by
        // address, name or id.
        return group.GroupName.MatchesFilter(filter) ||
               group.Properties.Any(p => p.MatchesFilter(filter));
    }
}
