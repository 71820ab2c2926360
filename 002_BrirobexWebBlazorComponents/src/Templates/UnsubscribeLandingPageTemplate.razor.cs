/*
 * Code-behind for an unsubscribe landing page that, on initialisation, asks the user service for
 * the logged-in user to choose a back button label and target. With no user it points to login,
 * otherwise to the dashboard. Unsubscribing runs the parent's callback first, then marks the page
 * as unsubscribed and re-renders.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Templates;

[SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
public partial class UnsubscribeLandingPageTemplate
{
    [Parameter] public string Subtitle { get; set; }
    [Parameter] public string SubtitleSuccess { get; set; }
    [Parameter] public EventCallback OnUnsubscribe { get; set; }
    [Inject] private IUserService UserService { get; set; }

    private string _backButtonText;
    private string _backButtonUrl;
    private bool _hasUnsubscribed;

    protected override async Task OnInitializedAsync()
    {
        var loggedInUser = await UserService.GetLoggedInUserAsync(false);
        _backButtonText = loggedInUser is null
            ? Resource.BackToLogin
            : Resource.BackToDashboard;
        // Anonymous visitors get the login page URL built with null arguments; signed-in users get
        // the relative "dashboard" path.
        _backButtonUrl = loggedInUser is null
            ? PageUrls.Login(null, null)
            : "dashboard";
    }

    private async Task Unsubscribe()
    {
        await OnUnsubscribe.InvokeAsync();
        // The flag is set only after the callback completes, so if the callback throws, the
        // success state is never shown.
        _hasUnsubscribed = true;
        await InvokeAsync(StateHasChanged);
    }
}
