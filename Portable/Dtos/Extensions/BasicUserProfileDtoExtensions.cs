/*
 * Joins first and last name, then trims, so one missing part leaves no space.
 */
using Portable.Dtos.User;

namespace Portable.Dtos.Extensions;

public static class BasicUserProfileDtoExtensions
{
    public static string FullName(this BasicUserProfileDto dto)
    {
        return $"{dto.FirstName} {dto.LastName}".Trim();
    }
}
