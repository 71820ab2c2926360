/*
 * Starts the WebAssembly client: it creates a per-run instance id, builds the global Serilog
 * logger, registers the root components and fills the service container before running the host.
 * The same instance id is added to every log event and sent in the X-Instance-Id header by the
 * named API client. Any component that injects HttpClient receives that named client.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Brirobex.WebBlazor.Client.Auth;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Enums;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Syncfusion.Blazor;
using Syncfusion.Licensing;

namespace Brirobex.WebBlazor.Client;

internal sealed class Program
{
    /// <summary>
    /// Set by InitInstanceAndLoggingSourceId and read by SetupLogging and the HttpClient
    /// configuration, so they must be set before either runs.
    /// </summary>
    private static string _source;
    private static string _instanceId;

    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);

        // Runs first because SetupLogging reads _instanceId and _source when it builds the logger.
        InitInstanceAndLoggingSourceId(builder);
        SetupLogging(LogEventLevel.Information);
        // Sends the host's logging through the Serilog logger built just above.
        builder.Logging.AddSerilog();

        SyncfusionLicenseProvider.RegisterLicense(builder.Configuration.GetValue<string>("SyncfusionLicense"));

        builder.RootComponents.Add<App>("#app");
        // HeadOutlet renders the HeadContent that App emits, such as the canonical link, at the
        // end of the head element.
        builder.RootComponents.Add<HeadOutlet>("head::after");

        // The client name must match the one used in the scoped HttpClient registration below. The
        // lambda runs each time a client is created, after _instanceId is set. The default HTTP
        // loggers are removed, and HttpLogger, registered as a singleton below, wraps the whole
        // handler pipeline.
        builder.Services.AddHttpClient("Brirobex.WebBlazor.ServerAPI", client =>
            {
                client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress);
                client.DefaultRequestHeaders.Add("ClientType", ClientType.Web.ToString());
                client.DefaultRequestHeaders.Add("X-Instance-Id", _instanceId);
            })
            .RemoveAllLoggers()
            .AddLogger<HttpLogger>(wrapHandlersPipeline: true);

        // With InvokeHandlersAfterFailure set to false, authorization stops calling the remaining
        // handlers once one fails.
        builder.Services
            .AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("Brirobex.WebBlazor.ServerAPI"))
            .AddAuthorizationCore(o => o.InvokeHandlersAfterFailure = false)
            .AddScoped<AuthenticationStateProvider, SimpleAuthenticationStateProvider>()
            .AddMudServices(c => c.ConfigureSnackBar())
            .AddSyncfusionBlazor()
            .AddBlazoredLocalStorage()
            .AddComponentServices()
            .AddCommonUtils()
            .AddFactories()
            .AddScoped<ISettings>(_ => new Settings(builder.Configuration))
            .AddFeatureFlags(builder.Configuration)
            .AddSingleton<HttpLogger>()
            .AddScoped<HtmlRenderer>();

        await builder.Build().RunAsync();
    }

    /// <summary>
    /// The level switch is built from the parameter and not stored, so the minimum level stays
    /// fixed after the logger is created; messages from the HttpClient factory below Warning are
    /// dropped.
    /// </summary>
    public static void SetupLogging(LogEventLevel minimumLogLevel = LogEventLevel.Information)
    {
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(new LoggingLevelSwitch(minimumLogLevel))
            .MinimumLevel.Override("Microsoft.Extensions.Http.DefaultHttpClientFactory", LogEventLevel.Warning)
            .Enrich.FromLogContext()
            .Enrich.WithProperty("InstanceId", _instanceId)
            .WriteTo.DatadogLogs("<DATADOG_API_KEY>", source: _source, service: "BriroBex.WebBlazor.Client")
            .CreateLogger();
    }

    private static void InitInstanceAndLoggingSourceId(WebAssemblyHostBuilder builder)
    {
        // Format n gives 32 hex digits without hyphens, and a new value is made on each start of
        // the app.
        _instanceId = Guid.NewGuid().ToString("n");
        // Read from the Env setting and used as the log source.
        _source = builder.Configuration.GetValue<string>("Env");
    }
}
