// Stand-in for the product's back end (not in this repository): serves the built Blazor client
// and answers the api/ routes its services call from an in-memory store.
using Microsoft.AspNetCore.Builder;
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
        app.MapFallbackToFile("index.html");
        return app;
    }
}
