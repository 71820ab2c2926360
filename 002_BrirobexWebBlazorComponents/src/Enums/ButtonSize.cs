/*
 * Short sizes Xs–Xxl and long-named sizes sit side by side, numbered 0–10.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ButtonSize
{
    Xs,
    Sm,
    Md,
    Lg,
    Xl,
    Xxl,
    Small,
    Medium,
    Large,
    XLarge,
    ExtraLarge
}
