/*
 * Names four shadow shapes for icons: circle, leaf, letter D and arch.
 */
namespace Brirobex.WebBlazor.Components.Enums;

public enum ShapeIconShadow
{
    Circle,
    Leaf,
    LetterD,
    Arch
}
