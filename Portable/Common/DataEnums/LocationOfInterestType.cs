namespace BriroBex.Portable.Common.DataEnums;

/// <summary>
/// What a mapped location of interest is. Building to RestrictedArea are drawn as shapes, Fence to Road as
/// lines.
/// </summary>
public enum LocationOfInterestType
{
    Unknown,
    NoTypeSelected,
    Building,
    Paddock,
    Pond,
    RestrictedArea,
    Fence,
    Track,
    Road
}
