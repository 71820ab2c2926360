/*
 * Shows the biosecurity page under three routes: a page title, a heading, and then either the
 * opt-in component or an empty-info component. Which of the two appears depends on
 * `_canViewOptIn`, the one piece of state. `OnInitializedAsync` sets it from the logged-in user,
 * and the markup reads it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using BiosecurityEmptyInfo = Brirobex.WebBlazor.Components.OSI.BiosecurityInfo.BiosecurityEmptyInfo;
using BiosecurityOpt = Brirobex.WebBlazor.Components.OSI.BiosecurityOpt;

namespace Brirobex.WebBlazor.Client.Pages.Osi;

[Route("/Company/Connections")]
[Route("/Biosecurity")]
[Route("/Biosecurity/Info")]
public class BiosecurityInfo : ComponentBase
{
    [Inject] private IUserService UserService { get; set; } = null!;
    
    /// <summary>
    /// Stays false while the user lookup is awaited. The first render therefore shows the
    /// empty-info component, and ComponentBase renders again once `OnInitializedAsync` completes.
    /// </summary>
    private bool _canViewOptIn;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Biosecurity);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pa-4 pa-md-8");
        builder.OpenElement(6, "h1");
        builder.AddAttribute(7, "class", "biosecurity-info-title");
        builder.AddContent(9, Resource.Biosecurity);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "px-4 px-md-8");
        if (_canViewOptIn)
        {
            builder.OpenComponent<BiosecurityOpt>(14);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<BiosecurityEmptyInfo>(15);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
    
    protected override async Task OnInitializedAsync()
    {
        var userInfo = await UserService.GetLoggedInUserAsync();
        // Needs the user to be a company admin and at least one of the two monitoring flags to be
        // set. For example, an admin with only the approved flag gets true, while a non-admin gets
        // false whatever the flags say.
        _canViewOptIn = userInfo.IsCompanyAdmin && (userInfo.ActiveCompanyHasMonitoringCompany || userInfo.ActiveCompanyHasApprovedMonitoringCompany);
    }
}
