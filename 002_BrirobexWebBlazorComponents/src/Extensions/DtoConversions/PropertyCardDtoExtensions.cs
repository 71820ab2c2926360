/*
 * Decides whether a property card matches a text filter. A blank or whitespace filter matches
 * every card; otherwise the address, the name or the id as text must match through the shared
 * string MatchesFilter extension.
 */
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class PropertyCardDtoExtensions
{
    public static bool MatchesFilter(this PropertyCardDto property, string filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
        {
            return true;
        }

        return property.Address.MatchesFilter(filter) ||
               property.Name.MatchesFilter(filter) ||
               property.Id.ToString().MatchesFilter(filter);
    }
}
