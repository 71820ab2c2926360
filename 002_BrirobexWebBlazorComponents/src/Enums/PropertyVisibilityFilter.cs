namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// Used to filtering whether a property is 'Public', 'Private', or 'All'
/// </summary>
public enum PropertyVisibilityFilter
{
    /// <summary>
    /// Public Properties are all the properties which the user has favourited for searching.
    /// </summary>
    Public,

    /// <summary>
    /// Private Properties are all properties which the user has been invited to.
    /// </summary>
    Private,

    /// <summary>
    /// All covers both the public and the private properties.
    /// </summary>
    All
}
