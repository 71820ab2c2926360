using BriroBex.Portable.Common.DataEnums;

namespace Brirobex.WebBlazor.Components.Models.Properties;

/// <summary>
/// Id, name and connection type for properties. Used in node trees and multi-select menus.
/// </summary>
public class PropertyNameAndConnectionModel
{
    /// <summary>
    /// Property id; together with the connection type it identifies the entry in trees and menus.
    /// </summary>
    public long Id { get; set; }
    public string? Name { get; set; }
    public CompanyFarmConnectionType CompanyFarmConnectionType { get; set; }
}
