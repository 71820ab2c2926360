/*
 * None is the zero value of this enum, so a field that is never set reads as None.
 */
namespace BriroBex.Portable.Common.DataEnums;

public enum CompanyFarmConnectionType
{
    None,
    Owner,
    Owned,
    Occupiers,
    Linked,
    Monitors,
    Internal,
    Private,
    Public
}
