// Stand-in for the product's back end (not in this repository): serves the built Blazor client
// and answers the api/ routes its services call from an in-memory store.
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;

namespace ApiServer;

public class Program
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var app = builder.Build();
        app.UseBlazorFrameworkFiles();
        app.UseStaticFiles();
        // Stand-in scripts for the outside browser services (reCAPTCHA, Chargebee, Segment, Pendo, chat widget).
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "..", "BrowserServices"))),
            RequestPath = "/browser-services"
        });
        app.MapFallbackToFile("index.html");
        return app;
    }
}
