/*
 * Resolves a short code by asking the server for its target at s/{Code} and navigating there. When
 * the response has no content, it falls back to the 404 route.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Layout(typeof(SetupAnonymousLayout))]
[Route("/s/{Code}")]
public class ShortenedUrlRedirectPage: ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IHttpService HttpService { get; set; } = null!;
    
    [Parameter]
    public string? Code { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await HttpService.Get<string>($"s/{Code}", true);

        NavigationManager.NavigateTo(response.Content ?? "404", false);
    }
}
