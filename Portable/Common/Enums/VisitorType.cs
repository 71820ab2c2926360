/*
 * Visitor kinds: Internal is 0 and the default; External is 1.
 */
namespace BriroBex.Portable.Common.Enums;

public enum VisitorType
{
    Internal,
    External
}
