/*
 * A user id, full name and email with the ElevatedPrivilege level held.
 */
using Portable.Dtos.Enums.SystemMaintenance;

namespace Portable.Dtos.Users;

public class UserWithElevatedPrivilegesDto
{
    public long Id { get; set; }
    public string FullName { get; set; }
    public string Email { get; set; }
    public ElevatedPrivilege ElevatedPrivilegeLevel { get; set; }
}
