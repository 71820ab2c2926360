/*
 * Editable rules for a property: a warning header, a list of rules and a list of uploaded files,
 * keyed by Id and FarmId.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public interface IEditablePropertyRulesModel
{
    /// <summary>
    /// Interface constants, read as IEditablePropertyRulesModel.MaxWarningHeaderLength and so on.
    /// </summary>
    public const int MaxWarningHeaderLength = 80;
    public const int MaxFileDescriptionLength = 80;
    public const int MaxRuleTextLength = 125;
    public const int MaxHyperlinkLength = 255;

    long FarmId { get; set; }
    long Id { get; set; }
    string WarningHeader { get; set; }
    List<IEditablePropertyRuleModel> Rules { get; set; }
    List<IEditableFileUploadModel> Files { get; set; }
}
