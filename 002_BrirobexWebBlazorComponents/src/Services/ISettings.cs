/*
 * Client configuration values: environment identity, keys and tokens for external services, store
 * paths and a sysadmin feature flag. Only EnvironmentServerNumber is settable.
 */
using Portable.Dtos.Enums;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ISettings
    {
        string EnvironmentServerNumber { get; set; }
        string RecaptchaSiteKey { get; }
        string StorePathIos { get; }
        string StorePathAndroid { get; }
        string SegmentWriteKey { get; }
        string MapBoxToken { get; }
        EnvironmentType Environment { get; }
        bool IsSysAdminBulkUserDeleteEnabled { get; }
        string IpInfoKey { get; }
    }
}
