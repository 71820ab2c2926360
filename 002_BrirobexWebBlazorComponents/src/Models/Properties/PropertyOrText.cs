using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Models.Properties;

/// <summary>
/// Container holding either a property or free text. With Text set
/// if free text was specified rather than a specific property.
/// </summary>
public class PropertyOrText
{
    /// <summary>
    /// Empty constructor leaves both Property and Text null.
    /// </summary>
    public PropertyOrText()
    {
        
    }
    
    /// <summary>
    /// Only one of Property and Text is set by each constructor, but both setters stay public, so
    /// both may be set later.
    /// </summary>
    public PropertyOrText(PropertyTextDto property)
    {
        Property = property;
    }
    
    public PropertyOrText(string text)
    {
        Text = text;
    }

    public PropertyTextDto? Property { get; set; }

    public string? Text { get; set; }
}
