/*
 * Concrete rule; its Copy returns PropertyRuleModel, so a call made through the interface uses the
 * interface's default Copy instead.
 */
namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public class PropertyRuleModel : IEditablePropertyRuleModel
{
    public string? Text { get; set; }
    public string? Hyperlink { get; set; }

    public PropertyRuleModel Copy() => new()
        { Text = Text, Hyperlink = Hyperlink };
}
