namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// Which direction the dropdown will transform from when it comes out from the source element.
/// Top right means it will come out from the right side of the element.
/// Top left means it will come out from the left side of the element.
/// </summary>
public enum DropdownTransformOrigin 
{
    TopRight,
    TopLeft
}
