using System;
using System.Net.Http;
using System.Reflection;
using Brirobex.WebBlazor.Client.Auth;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Services;
using Microsoft.AspNetCore.Components;
using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Tests;

/// <summary>
/// The client's own services, joined as Program joins them, talking to the stand-in server in-process.
/// Each harness has its own server, so its store starts as the server starts: empty but for the admin.
/// </summary>
public sealed class ClientHarness : IDisposable
{
    public const string AdminEmail = "admin@brirobex.local";
    public const string AdminPassword = "Admin123!";

    private readonly WebApplicationFactory<ApiServer.Program> _factory = new();

    public ClientHarness()
    {
        Http = _factory.CreateClient(new WebApplicationFactoryClientOptions { HandleCookies = true });
        Navigation = new TestNavigationManager();
        HttpService = new HttpService(Http, Navigation);
        ErrorService = new ErrorService();
        AuthState = new SimpleAuthenticationStateProvider(HttpService);
        UserService = new UserService(HttpService, Navigation, AuthState, ErrorService);
    }

    public HttpClient Http { get; }
    public TestNavigationManager Navigation { get; }
    public IHttpService HttpService { get; }
    public IErrorService ErrorService { get; }
    public SimpleAuthenticationStateProvider AuthState { get; }
    public IUserService UserService { get; }

    /// <summary>The stand-in server's store, for records no client page can create yet.</summary>
    public ApiServer.Store Store => (ApiServer.Store)_factory.Services.GetService(typeof(ApiServer.Store));

    public ISettings Settings { get; } = new Settings(new ConfigurationBuilder().Build());

    /// <summary>Analytics calls made through JS interop are answered with defaults.</summary>
    public IJSRuntime JsRuntime { get; } = new BunitJSInterop { Mode = JSRuntimeMode.Loose }.JSRuntime;

    public AuthenticationService Authentication() => new(HttpService, AuthState, JsRuntime, Settings, UserService);

    /// <summary>
    /// A component context with the client's services as Program registers them, over this harness's server and
    /// logged-in user, and MudBlazor's popover provider rendered.
    /// </summary>
    public BunitContext Components()
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        foreach (var add in new[] { "AddComponentServices", "AddCommonUtils" })
        {
            typeof(AuthenticationService).Assembly.GetType("Brirobex.WebBlazor.Client.Services.ServiceCollectionExtensions")
                .GetMethod(add, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { ctx.Services });
        }
        ctx.Services.AddMudServices();
        ctx.Services.AddSingleton(HttpService);
        ctx.Services.AddSingleton(ErrorService);
        ctx.Services.AddSingleton(UserService);
        ctx.Services.AddSingleton(Settings);
        ctx.Render<MudBlazor.MudPopoverProvider>();
        return ctx;
    }

    /// <summary>The stand-in's store, to read what an email would have carried (tokens, links).</summary>

    public void Dispose() => _factory.Dispose();

    /// <summary>The stand-in server's services, e.g. its store, for records no client call makes.</summary>
    public IServiceProvider Services => _factory.Services;
}

public sealed class TestNavigationManager : NavigationManager
{
    public TestNavigationManager() => Initialize("http://localhost/", "http://localhost/");

    protected override void NavigateToCore(string uri, bool forceLoad) => Uri = ToAbsoluteUri(uri).ToString();
}
