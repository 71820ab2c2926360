/*
 * Container for one farm's property rules: an identifier pair, an optional warning header, the
 * editable rule list and attached file uploads.
 */
using BriroBex.Portable.Common.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;

namespace Brirobex.WebBlazor.Components.Models.Properties.Rules;

public class PropertyRulesModel : IEditablePropertyRulesModel
{
    public long FarmId { get; set; }
    public long Id { get; set; }
    
    public string? WarningHeader { get; set; }
    public List<IEditablePropertyRuleModel> Rules { get; set; } = new();
    public List<IEditableFileUploadModel> Files { get; set; } = new();
}
