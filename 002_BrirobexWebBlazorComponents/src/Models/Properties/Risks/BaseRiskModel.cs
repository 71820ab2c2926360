/*
 * Holds the data shared by risk views: identity, text, type, timestamps, a location, images and
 * tracked files, and derives map icon and pin paths from RiskType.
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Models;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Properties.Files;

namespace Brirobex.WebBlazor.Components.Models.Properties.Risks;

public class BaseRiskModel
{
    internal long? Id { get; set; }
    internal string Title { get; set; }
    public string Description { get; set; }
    internal RiskType RiskType { get; set; }
    internal DateTime CreatedUtc { get; set; }
    public DateTime LastModifiedUtc { get; set; }
    public RiskLocationModel Location { get; set; } = new();
    public ImageList Images { get; set; } = new();
    public TrackedCollection<FileModel> Files { get; set; } = new();

    /// <summary>
    /// Static asset folder prefix; the read and unread paths below append the file name returned by
    /// the RiskType extensions, with true selecting the read variant and false the unread one.
    /// </summary>
    private const string RiskImageBasePath = "_content/Brirobex.WebBlazor.Components/images/risks/";
    
    internal string ReadIconPath => RiskImageBasePath + RiskType.GetRiskIconPath(true);
    internal string ReadMarkerPath => RiskImageBasePath + RiskType.GetRiskPinPath(true);
    internal string UnreadMarkerPath => RiskImageBasePath + RiskType.GetRiskPinPath(false);
}
