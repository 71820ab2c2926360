/*
 * Reads deployment settings from configuration. GetEnvironment upper-cases the Env value and
 * matches it to an EnvironmentType, folding several test names into UAT. IsStageOrProd builds on
 * it, and GetServerNumber returns the raw EnvVersion string.
 */
using Microsoft.Extensions.Configuration;
using BriroBex.Portable.Interfaces.Environment;
using Portable.Dtos.Enums;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class ConfigurationExtensions
{
    /// <summary>
    /// Matching ignores case, so "uat2" and "Test3" both give UAT.
    /// </summary>
    public static EnvironmentType GetEnvironment(this IConfiguration configuration)
    {
        // A missing value gives null, which matches no name and falls through to Prod.
        return configuration.GetValue<string>(nameof(IEnvironment.Env))?.ToUpperInvariant() switch
        {
            "LOCAL" => EnvironmentType.Local,
            "CI" => EnvironmentType.CI,
            "CD2" => EnvironmentType.CD2,
            "DEV" => EnvironmentType.Dev1,
            "DEV2" => EnvironmentType.Dev2,
            "DEV3" => EnvironmentType.Dev3,
            "UAT" => EnvironmentType.UAT,
            "UAT2" => EnvironmentType.UAT,
            "TEST3" => EnvironmentType.UAT,
            "TEST4" => EnvironmentType.UAT,
            _ => EnvironmentType.Prod
        };
    }

    internal static string GetServerNumber(this IConfiguration configuration)
    {
        return configuration.GetValue<string>(nameof(IEnvironment.EnvVersion));
    }

    /// <summary>
    /// A missing or unrecognised Env value maps to Prod, so this returns true for it as well as for
    /// UAT, UAT2, TEST3 and TEST4.
    /// </summary>
    public static bool IsStageOrProd(this IConfiguration configuration)
    {
        var env = configuration.GetEnvironment();
        return env is EnvironmentType.UAT or EnvironmentType.Prod;
    }
}
