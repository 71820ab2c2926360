namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// The system-wide roles; SYSTEMADMIN and HIROLE are the names the role checks use for the system administrator.
/// </summary>
public enum UserRoleType
{
    SystemAdmin,
    SystemSupport,
    SysAdminReadOnly,
    Admin,
    Agent,
    CrmServiceProvider,
    SysAdmin = SystemAdmin,
    SystemAdministrator = SystemAdmin,
    SYSTEMADMIN = SystemAdmin,
    HIROLE = SystemAdmin
}
