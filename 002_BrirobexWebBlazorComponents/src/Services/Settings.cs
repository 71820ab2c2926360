using Portable.Dtos.Enums;

namespace Brirobex.WebBlazor.Components.Services;

/// <summary>
/// Only EnvironmentServerNumber has a setter; every other property is get-only with no initializer
/// here, so each stays at its default.
/// </summary>
public class Settings : ISettings
{
    public string EnvironmentServerNumber { get; set; }
    public string RecaptchaSiteKey { get; }
    public string StorePathIos { get; }
    public string StorePathAndroid { get; }
    public string SegmentWriteKey { get; }
    public string MapBoxToken { get; }
    public EnvironmentType Environment { get; }
    public bool IsSysAdminBulkUserDeleteEnabled { get; }
    public string IpInfoKey { get; }
}
