/*
 * Renders the 404 page through the shared error template, the same way as the 403 and 500 pages.
 * After rendering it logs a warning with the signed-in user's id and the current address. The two
 * injected services are used only for that log entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Templates;
using Serilog;

namespace Brirobex.WebBlazor.Components.ErrorHandling;

public class ErrorPage404 : ComponentBase
{
    [Inject]
    private IUserService UserService { get; init; }

    [Inject]
    private NavigationManager NavigationManager { get; init; }

    [Parameter]
    public bool GoBackTwice { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorPageTemplate>(0);
        builder.AddComponentParameter(1, "ErrorCode", Resource.Error404Code);
        builder.AddComponentParameter(2, "ErrorName", Resource.Error404Name);
        builder.AddComponentParameter(3, "ImagePath", ImagePath.Error404.Item1);
        builder.AddComponentParameter(4, "GoBackTwice", GoBackTwice);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(6);
            content.AddComponentParameter(7, "Typo", Typo.subtitle2);
            content.AddComponentParameter(8, "Class", "font-book");
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.PageWanderedOff)));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// firstRender is not checked, so the user lookup and any log entry happen after each render of
    /// this page, not only the first.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        var user = await UserService.GetLoggedInUserAsync(false);

        // Visitors for whom the lookup returns null leave no log entry.
        if (user != null)
        {
            // NavigationManager.Uri is the absolute address currently in the browser, which is the
            // one that led to this page.
            var url = NavigationManager.Uri;
            Log.Warning("User {Id} landed on 404 after attempting to navigate to {Uri}", user.UserId, url);
        }
    }
}
