/*
 * Reads client settings from configuration once, at construction. Each value is looked up under a
 * key equal to its property name, so MapBoxToken comes from the "MapBoxToken" key.
 */
using Microsoft.Extensions.Configuration;
using Portable.Dtos.Enums;

namespace Brirobex.WebBlazor.Components.Services;

public class Settings : ISettings
{
    public Settings(IConfiguration configuration)
    {
        // GetValue returns the type's default for a missing key, so absent strings are null, the
        // flag is false and Environment is the enum's zero value.
        EnvironmentServerNumber = configuration.GetValue<string>(nameof(EnvironmentServerNumber));
        RecaptchaSiteKey = configuration.GetValue<string>(nameof(RecaptchaSiteKey));
        StorePathIos = configuration.GetValue<string>(nameof(StorePathIos));
        StorePathAndroid = configuration.GetValue<string>(nameof(StorePathAndroid));
        SegmentWriteKey = configuration.GetValue<string>(nameof(SegmentWriteKey));
        MapBoxToken = configuration.GetValue<string>(nameof(MapBoxToken));
        Environment = configuration.GetValue<EnvironmentType>(nameof(Environment));
        IsSysAdminBulkUserDeleteEnabled = configuration.GetValue<bool>(nameof(IsSysAdminBulkUserDeleteEnabled));
        IpInfoKey = configuration.GetValue<string>(nameof(IpInfoKey));
    }

    /// <summary>
    /// This is the only property with a setter, so it is the only one that can change after
    /// construction.
    /// </summary>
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
