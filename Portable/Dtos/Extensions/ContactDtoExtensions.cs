/*
 * Joins first and last name, then trims, so "Ana" with no last name gives "Ana".
 */
using Portable.Dtos.Users;

namespace Portable.Dtos.Extensions;

public static class ContactDtoExtensions
{
    public static string GetFullName(this ContactDto dto)
    {
        return $"{dto.FirstName} {dto.LastName}".Trim();
    }
}
