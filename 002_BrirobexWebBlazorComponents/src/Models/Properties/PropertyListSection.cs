using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Models.Properties;

/// <summary>
/// Portion of a generated list of properties which appear after each other. Usually will either be
/// a group or the ungrouped properties.
/// </summary>
public record PropertyListSection
{
    /// <summary>
    /// For grouped properties shows the property groups name, "Ungrouped" for
    /// ungrouped properties.
    /// </summary>
    public string? SectionTitle { get; set; }

    /// <summary>
    /// Specific property groups, null for "Ungrouped", otherwise set.
    /// </summary>
    public List<PropertyGroupCardDto> Groups { get; set; } = [];

    /// <summary>
    /// Properties matching the top level and this group if any.
    /// </summary>
    public List<PropertyCardDto> Properties { get; set; } = [];
}
