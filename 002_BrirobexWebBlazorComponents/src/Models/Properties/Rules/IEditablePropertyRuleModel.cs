/*
 * Editable rule text with an optional hyperlink, whose default members check both against the
 * length limits in IEditablePropertyRulesModel and copy them into a new PropertyRuleModel.
 */
using Brirobex.WebBlazor.Components.Helpers;

namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public interface IEditablePropertyRuleModel
{
    /// <summary>
    /// A null Hyperlink is validated as an empty string; both validators must return null for the
    /// rule to count as valid.
    /// </summary>
    public bool IsValid => GetTextErrors(Text) is null && GetHyperlinkErrors(Hyperlink ?? "") is null;

    public Func<string?, string?> GetTextErrors =>
        CommonValidators.RequiredStringWithMaxLengthValidator(IEditablePropertyRulesModel.MaxRuleTextLength);
    
    public Func<string?, string?> GetHyperlinkErrors =>
        CommonValidators.OptionalStringWithMaxLengthValidator(IEditablePropertyRulesModel.MaxHyperlinkLength);

    public string? Text { get; set; }
    public string? Hyperlink { get; set; }
    
    public IEditablePropertyRuleModel Copy() => new PropertyRuleModel
        { Text = Text, Hyperlink = Hyperlink };
}
