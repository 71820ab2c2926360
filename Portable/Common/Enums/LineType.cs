/*
 * Line styles, numbered 0 Path to 4 ArcYellow in declared order.
 */
namespace BriroBex.Portable.Common.Enums;

public enum LineType
{
    Path,
    Forward,
    Back,
    ArcPinkSlight,
    ArcYellow
}
