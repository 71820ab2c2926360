// Stands in for the NuGet package Syncfusion.Licensing (not served here): the licence registration.
namespace Syncfusion.Licensing;

/// <summary>
/// Keeps the licence key it is given, as given; no key is made or checked here.
/// </summary>
public static class SyncfusionLicenseProvider
{
    internal static string LicenseKey { get; private set; }

    public static void RegisterLicense(string licenseKey)
    {
        LicenseKey = licenseKey;
    }
}
