/*
 * Declares no members, so its default value 0 has no name.
 */
namespace BriroBex.Portable.Common.Enums;

public enum FarmType
{
}
