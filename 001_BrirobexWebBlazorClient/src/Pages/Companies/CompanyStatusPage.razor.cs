/*
 * Shows the signed-in user's active company status and any pending company invites. On first
 * initialisation the cached user is refreshed and then read. Until that finishes, only a centred
 * spinner renders after the title. Then the status view gets the active company's name and the
 * invites panel gets the whole user object.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/company")]
public class CompanyStatusPage : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; } = default!;

    private bool _loading = true;
    /// <summary>
    /// Null until LoadData completes; BuildRenderTree reads it only once _loading is false.
    /// </summary>
    private UserInfoDto _user = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Status);
        builder.CloseComponent();

        if (_loading)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex align-center justify-center h100");
            builder.OpenComponent<MudProgressCircular>(4);
            builder.AddComponentParameter(5, "Indeterminate", true);
            builder.AddComponentParameter(6, "Color", Color.Primary);
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "w100 pt-md-16");
        builder.OpenComponent<ActiveCompanyStatusView>(9);
        // The name is null when the user has no active company.
        builder.AddComponentParameter(10, "ActiveCompanyName", _user.ActiveCompany?.Name);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "style", "max-width: 700px; align-self: center;");
        builder.OpenComponent<PendingCompanyInvites>(14);
        builder.AddComponentParameter(15, "User", _user);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadData();
    }

    private async Task LoadData()
    {
        // Awaited before the user is read, so the read follows the refresh rather than overlapping
        // it.
        await UserService.RefreshCachedUser();
        _user = await UserService.GetLoggedInUserAsync();
        _loading = false;
    }
}
