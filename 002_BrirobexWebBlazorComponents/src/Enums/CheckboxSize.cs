/*
 * Lists the checkbox sizes Sm, Md and Medium, valued 0, 1 and 2.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum CheckboxSize
{
    Sm,
    Md,
    Medium
}
