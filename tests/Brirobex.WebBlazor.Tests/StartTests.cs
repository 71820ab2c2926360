/*
 * Starts the API server in memory through WebApplicationFactory, which the class fixture shares
 * across tests. The test checks that the server hosts the Blazor WebAssembly client: the /login
 * page must reference the runtime script, and the boot manifest must come back with status 200.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class StartTests : IClassFixture<WebApplicationFactory<ApiServer.Program>>
{
    private readonly WebApplicationFactory<ApiServer.Program> _factory;

    public StartTests(WebApplicationFactory<ApiServer.Program> factory) => _factory = factory;

    [Fact]
    public async Task ServerServesTheClientPageAndItsRuntime()
    {
        var client = _factory.CreateClient();

        var page = await client.GetStringAsync("/login");
        Assert.Contains("_framework/blazor.webassembly.js", page);

        var boot = await client.GetAsync("/_framework/blazor.boot.json");
        Assert.Equal(HttpStatusCode.OK, boot.StatusCode);
    }
}
