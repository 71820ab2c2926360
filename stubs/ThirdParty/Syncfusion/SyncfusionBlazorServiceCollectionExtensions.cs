// Stands in for the NuGet package Syncfusion.Blazor (not served here): its service registration.
using Microsoft.Extensions.DependencyInjection;

namespace Syncfusion.Blazor;

public static class SyncfusionBlazorServiceCollectionExtensions
{
    /// <summary>
    /// The stand-in charts need no services, so nothing is added.
    /// </summary>
    public static IServiceCollection AddSyncfusionBlazor(this IServiceCollection services)
    {
        return services;
    }
}
