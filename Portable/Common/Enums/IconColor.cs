/*
 * Icon colour names, numbered 0 Primary to 22 in declared order. None has a Description, so each
 * shows its readable name.
 */
namespace BriroBex.Portable.Common.Enums;

public enum IconColor
{
    Primary,
    Success,
    Warning,
    Error,
    Danger,
    Destructive,
    Info,
    Gray,
    Neutral,
    Red,
    Orange,
    DarkerOrange,
    Amber,
    Green,
    DarkGreen,
    Brand,
    BrandSecondary,
    Junior,
    Senior,
    BrirobexYellow,
    BrirobexRed,
    BrirobexInfo,
    BrirobexWhite
}
