/*
 * Privilege levels in rising order: None, then Standard, then Full.
 */
namespace Portable.Dtos.Enums.SystemMaintenance;

public enum ElevatedPrivilege
{
    None,
    Standard,
    Full,
}
