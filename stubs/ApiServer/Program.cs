// Stand-in for the product's back end (not in this repository): serves the built Blazor client
// and answers the api/ routes its services call from an in-memory store.
using System.IO;
using System.Threading.Tasks;
using ApiServer.Endpoints;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;

namespace ApiServer;

public class Program
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        // The built client and the libraries' _content files are served from the build output, as in development.
        builder.WebHost.UseStaticWebAssets();
        builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
            .AddCookie(o =>
            {
                // The client reads a signed-out answer from the api itself, so nothing redirects.
                o.Events.OnRedirectToLogin = c => { c.Response.StatusCode = StatusCodes.Status401Unauthorized; return Task.CompletedTask; };
                o.Events.OnRedirectToAccessDenied = c => { c.Response.StatusCode = StatusCodes.Status403Forbidden; return Task.CompletedTask; };
            });
        var admin = builder.Configuration.GetSection("SystemAdmin");
        var store = new Store(admin["Email"], admin["Password"]);
        builder.Services.AddSingleton(store);

        var app = builder.Build();
        app.UseBlazorFrameworkFiles();
        app.UseStaticFiles();
        // Stand-in scripts for the outside browser services (reCAPTCHA, Chargebee, Segment, Pendo, chat widget).
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "..", "BrowserServices"))),
            RequestPath = "/browser-services"
        });
        app.UseAuthentication();

        AuthEndpoints.Map(app, store);
        UserEndpoints.Map(app, store);
        AccountEndpoints.Map(app, store);
        BulkUploadEndpoints.Map(app, store);
        AccountSetupEndpoints.Map(app, store);
        CompanyEndpoints.Map(app, store);
        PropertyEndpoints.Map(app, store);
        PropertyTabsEndpoints.Map(app, store);
        TasksEndpoints.Map(app, store);
        KioskEndpoints.Map(app, store);
        KioskSettingsEndpoints.Map(app, store);
        SystemMaintenanceEndpoints.Map(app, store);
        DataManagementToolsEndpoints.Map(app, store);
        LandingEndpoints.Map(app, store);
        IncidentEndpoints.Map(app, store);
        RiskEndpoints.Map(app, store);
        TeamsEndpoints.Map(app, store);
        ContractorsEndpoints.Map(app, store);
        DocumentsEndpoints.Map(app, store);
        ReportsEndpoints.Map(app, store);
        VisitorsEndpoints.Map(app, store);
        VisitedPropertiesEndpoints.Map(app, store);
        BiosecurityEndpoints.Map(app, store);
        MapEndpoints.Map(app, store);
        OsiEndpoints.Map(app, store);
        SsoEndpoints.Map(app, store);

        app.MapFallback("api/{**path}", () => Results.NotFound());
        app.MapFallbackToFile("index.html");
        return app;
    }
}
