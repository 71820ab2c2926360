/*
 * Attribute for enum fields that stores one or more CSS class names, both as the given array and
 * as a single string with the names joined by spaces.
 */
namespace Brirobex.WebBlazor.Components.Attributes;

[AttributeUsage(AttributeTargets.Field)]
internal class CssClassAttribute : Attribute
{
    public CssClassAttribute(params string[] classes)
    {
        Classes = classes;
        Class = string.Join(' ', classes);
    }
    
    public string[] Classes { get; }
    public string Class { get; }
}
