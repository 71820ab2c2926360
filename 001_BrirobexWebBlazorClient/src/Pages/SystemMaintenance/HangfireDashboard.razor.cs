/*
 * Shows the Hangfire dashboard inside the app. The page title and an iframe holding the dashboard
 * are given as child content to LoggedInAuthorizeView, along with a role list that holds only
 * CrmServiceProvider.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Client.Shared;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/hangfire-dashboard")]
public class HangfireDashboard : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<LoggedInAuthorizeView>(0);
        __builder.AddComponentParameter(1, "Roles", new List<UserRoleType>
        {
            UserRoleType.CrmServiceProvider
        });
        __builder.AddAttribute(2, "ChildContent", 
            (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<BrirobexPageTitle>(3);
                __builder2.AddComponentParameter(4, "Title", "Hangfire");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(5, "\r\n    ");
                __builder2.OpenElement(6, "div");
                // flex-grow-1 lets this wrapper take up the free space of a flex parent, so the
                // embedded dashboard gets room to display.
                __builder2.AddAttribute(7, "class", "flex-grow-1");
                __builder2.OpenElement(8, "iframe");
                // The src is relative, so the browser resolves it against the document's base URI
                // rather than the current page route.
                __builder2.AddAttribute(9, "src", "hangfire");
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
        __builder.CloseComponent();
    }
}
