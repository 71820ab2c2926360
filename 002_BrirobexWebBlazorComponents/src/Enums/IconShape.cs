/*
 * Chooses a circle (0) or square (1) shape for icons.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum IconShape
{
    Circle,
    Square
}
