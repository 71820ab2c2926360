/*
 * Pairs an uploaded file with a name and a public flag; FileUploadModel and Name start null and
 * must be assigned.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Files;

namespace Brirobex.WebBlazor.Components.Models;

internal class PreprocessModel
{
    public FileUploadModel FileUploadModel { get; set; } = null!;
    public string Name { get; set; } = null!;
    public bool IsPublic { get; set; }
}
