/*
 * Joins first and last name, then trims; with both missing, the result is an empty string.
 */
using Portable.Dtos.User;

namespace Portable.Dtos.Extensions;

public static class UserProfileDtoExtensions
{
    public static string FullName(this UserProfileDto dto)
    {
        return $"{dto.FirstName} {dto.LastName}".Trim();
    }
}
