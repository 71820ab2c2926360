/*
 * Shadow sizes run from None at 0 up to Xl at 5.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum Shadow
{
    None,
    Xs,
    Sm,
    Md,
    Lg,
    Xl
}
