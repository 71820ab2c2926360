/*
 * Lists progress colour variants: Default is 0, then Green, Orange and Red.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ProgressVariant
{
    Default,
    Green,
    Orange,
    Red
}
