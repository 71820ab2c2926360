/*
 * A list of UserRoleType values that starts empty, not null.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.User;

public class UserRolesDto
{
    public List<UserRoleType> Roles { get; set; } = new();
}
