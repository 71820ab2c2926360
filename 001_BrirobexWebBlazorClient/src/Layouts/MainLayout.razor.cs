/*
 * Hosts the signed-in pages. It subscribes to user and company-settings changes and asks the user
 * service to refresh its cached user. Each change rebuilds the user, company and profile fields
 * the markup reads, passes the user to the sidebar and resets the logging level from a feature
 * flag. On the first render it loads a status banner and, if the user service flags a fresh login,
 * shows a popup that a timer hides after five seconds.
 */
using System.Timers;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Banners;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Nav;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Extensions;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Layouts;

public partial class MainLayout: LayoutComponentBase, IDisposable
{
    private string? _bannerTitle;
    private string? _bannerBody;
    private readonly System.Timers.Timer _loggedInPopupTimer = new();
    private SideBar? _sidebar;
    private bool _showLoggedInPopup;
    private const int ShowLoggedInPopupForMs = 5000;

    private UserInfoDto? _userInfo;

    private UserProfileModel? _userModel;

    private long? _companyId;

    private string? _companyName;

    private bool _isCompanyAdmin;

    private bool _isActiveCompanyOsi;

    [Inject]
    private IFeatureFlagService FeatureFlagService { get; set; } = null!;

    [Inject]
    private ICompanyService CompanyService { get; set; } = null!;
    
    [Inject]
    private IUserService UserService { get; set; } = null!;
    
    [Inject]
    private IHttpService HttpService { get; set; } = null!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
            
        if (firstRender)
        {
            // The banner fields are set only when the response carries no error codes; otherwise
            // they stay null.
            var response = await HttpService.Get<StatusBannerMessageDto>("system-status", checkForFailedCookie: true);
            if (!response.ErrorCodes.Any())
            {
                _bannerTitle = response.Content.Title;
                _bannerBody = response.Content.Body;

                await InvokeAsync(StateHasChanged);
            }
            
            // This can't be done in OnInitializedAsync because the popup was triggered by being logged in
            if (UserService.ShowLoggedInPopup)
            {
                // If the timer was already disposed, setting it throws ObjectDisposedException,
                // and the popup flag is turned back off so the popup is not left showing.
                _showLoggedInPopup = true;
                try
                {
                    // Show for 5 seconds then fade
                    _loggedInPopupTimer.Elapsed -= HideLoggedInPopup;
                    _loggedInPopupTimer.Elapsed += HideLoggedInPopup;
                    _loggedInPopupTimer.Interval = ShowLoggedInPopupForMs;
                    _loggedInPopupTimer.Enabled = true;
                    // Clearing the service flag stops the popup from appearing again on a later
                    // first render.
                    UserService.ShowLoggedInPopup = false;
                }
                catch (ObjectDisposedException)
                {
                    _showLoggedInPopup = false;
                }
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // The handlers are attached before the cache refresh, so a UserChanged raised during the
        // refresh would reach OnUserChanged.
        UserService.UserChanged -= OnUserChanged;
        UserService.UserChanged += OnUserChanged;
        CompanyService.CompanySettingsChanged -= OnCompanySettingsChanged;
        CompanyService.CompanySettingsChanged += OnCompanySettingsChanged;
        await UserService.RefreshCachedUser();
    }

    private void OnUserChanged(object? sender, UserInfoDto e)
    {
        RefreshUser().FireForgetSafely();
    }

    /// <summary>
    /// The handler is synchronous, so neither the cache refresh nor RefreshUser is awaited here.
    /// </summary>
    private void OnCompanySettingsChanged(object? sender, EventArgs e)
    {
        UserService.RefreshCachedUser();
        RefreshUser().FireForgetSafely();
    }

    private async Task RefreshUser()
    {
        _userInfo = await UserService.GetLoggedInUserAsync(false);

        // With no logged-in user, the previous fields are kept and nothing re-renders.
        if (_userInfo is null) return;

        await UpdateMinimumLogLevel();
        
        _companyId = _userInfo.ActiveCompanyId;
        _companyName = _userInfo.ActiveCompany?.Name;
        _isCompanyAdmin = _userInfo.IsCompanyAdmin;
        _isActiveCompanyOsi = _userInfo.IsActiveCompanyOsi;
        
        _userModel = new UserProfileModel
        {
            Email = _userInfo.Email,
            ProfileImage = _userInfo.ProfileImage,
            UserDisplayName = _userInfo.FullName(),
            UserId = _userInfo.UserId
        };

        // _sidebar may still be null at this point, and in that case the call is skipped.
        _sidebar?.OnUserChanged(_userInfo);

        await InvokeAsync(StateHasChanged);
    }

    private async Task UpdateMinimumLogLevel()
    {
        var minimumLogLevel = await FeatureFlagService.GetMinimumLogLevel();
        
        Program.SetupLogging(minimumLogLevel);
    }

    public void Dispose()
    {
        _loggedInPopupTimer.Dispose();
    }

    private async Task ToggleDrawer()
    {
        await _sidebar!.ToggleDrawer();
    }

    private void HideLoggedInPopup(Object source, ElapsedEventArgs e)
    {
        // Elapsed is raised off the renderer's context, so the re-render goes through InvokeAsync.
        // Disabling the timer stops further ticks, because System.Timers.Timer repeats by default.
        _showLoggedInPopup = false;
        _loggedInPopupTimer.Enabled = false;
        InvokeAsync(StateHasChanged);
    }
}
