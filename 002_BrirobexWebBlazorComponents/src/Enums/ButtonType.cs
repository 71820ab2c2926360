/*
 * Names button styles; values run implicitly from Primary at 0.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ButtonType
{
    Primary,
    Secondary,
    Tertiary,

    /// <summary>
    /// Obsolete, so any use warns at build, yet it still holds value 3.
    /// </summary>
    [Obsolete]
    TertiaryBlue,
    TertiaryDashed,
    TertiaryText,
    PrimaryText,
    GrayBorder,
    Destructive,
    SecondaryDestructive,
    SecondaryDestructiveBorderless,
    PrimaryLink,
    Warning,
    Transparent,
    LinkDestructive,
    LinkGray,
    Danger,
    Delete,
    Error,
    Filled,
    Ghost,
    Link,
    Outlined,
    SecondaryStroked,
    Text
}
