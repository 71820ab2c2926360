/*
 * The only member, Custom, is value 0 and the default.
 */
namespace BriroBex.Portable.Common.Enums;

public enum TimeFrame
{
    Custom
}
