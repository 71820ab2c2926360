/*
 * Shows a dashboard card with three team metrics: total members, members onsite and members
 * overdue. On initialization it subscribes to DashboardService.OnRefresh and loads the counts, and
 * it unsubscribes in Dispose. Refresh does nothing when IsAllowedToSeeCounts is false. Otherwise
 * it toggles Loading around a fetch of the company's counts. An Unauthorized error switches the
 * card into its restricted mode, which changes its link, text, button and background. Any other
 * error shows a snackbar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.Dashboard;
using System.Linq;
using System.Threading.Tasks;
using MudBlazor;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dashboard;

public class TeamLocatorWidget : ComponentBase, System.IDisposable
{
    #region Internal State

    /// <summary>
    /// These stay null until a fetch succeeds and are passed to MetricCard unchanged.
    /// </summary>
    private int? _totalMembers = null;
    private int? _onsiteMembers = null;
    private int? _overdueMembers = null;
    private bool _loading = false;

    #endregion

    #region Injected services

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private IFeatureFlagService FeatureFlagService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IDashboardService DashboardService { get; set; }

    #endregion

    #region Parameters

    [Parameter]
    public long? CompanyId { get; set; }

    [Parameter]
    public bool IsAllowedToSeeCounts { get; set; }

    #endregion

    #region Getters and Setters

    /// <summary>
    /// The setter re-renders only when the value actually changes. It goes through InvokeAsync so
    /// that a caller outside the renderer's dispatcher can use it.
    /// </summary>
    private bool Loading { get { return _loading; } set { if (_loading != value) { _loading = value; InvokeAsync(StateHasChanged); } } }

    private string ActionText => IsAllowedToSeeCounts ? Resource.SeeMore : Resource.LearnMore;

    private ButtonType ActionButtonType => IsAllowedToSeeCounts ? ButtonType.PrimaryLink : ButtonType.Tertiary;

    private string ActionIcon => IsAllowedToSeeCounts ? "icon-arrow-right" : string.Empty;

    /// <summary>
    /// In restricted mode the card turns gray, shows a tertiary button with no icon, and opens its
    /// link in a new tab.
    /// </summary>
    private string CardStyle => IsAllowedToSeeCounts ? string.Empty : "background-color: var(--web-gray-50);";

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "team-locator-container");

        builder.OpenComponent<DashboardCard>(2);
        builder.AddAttribute(3, "Icon", "icon-users-01");
        builder.AddAttribute(4, "ActionHref", ActionUrl());
        builder.AddAttribute(5, "ActionText", ActionText);
        builder.AddAttribute(6, "ActionOpenInNewTab", !IsAllowedToSeeCounts);
        builder.AddAttribute(7, "ActionButtonType", ActionButtonType);
        builder.AddAttribute(8, "ActionButtonEndIcon", ActionIcon);
        builder.AddAttribute(9, "IconColor", IconColor.Primary);
        builder.AddAttribute(10, "Title", Resource.NavTeamLocator);
        builder.AddAttribute(11, "Subtitle", Resource.TeamLocatorWidgetSubtitle);
        builder.AddAttribute(12, "HeaderClass", "mb-3 mt-1");
        builder.AddAttribute(13, "Style", CardStyle);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MetricCard>(15);
            content.AddAttribute(16, "Heading", Resource.TotalMembers);
            content.AddAttribute(17, "Loading", Loading);
            content.AddAttribute(18, "Metric", _totalMembers);
            content.CloseComponent();

            content.OpenComponent<MetricCard>(19);
            content.AddAttribute(20, "Heading", Resource.MembersOnsite);
            content.AddAttribute(21, "Loading", Loading);
            content.AddAttribute(22, "Metric", _onsiteMembers);
            content.CloseComponent();

            content.OpenComponent<MetricCard>(23);
            content.AddAttribute(24, "Heading", Resource.MembersOverdue);
            content.AddAttribute(25, "Loading", Loading);
            content.AddAttribute(26, "Metric", _overdueMembers);
            content.AddAttribute(27, "HighlightColor", IconColor.Error);
            // The lifted comparison null > 0 is false, so there is no highlight before the counts
            // load. The card is always highlighted in restricted mode.
            content.AddAttribute(28, "Highlighted", _overdueMembers > 0 || !IsAllowedToSeeCounts);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #endregion

    #region Lifecycle methods

    protected override async Task OnInitializedAsync()
    {
        // Removing the handler before adding it keeps a repeated initialization from subscribing
        // twice. Removing a handler that is not attached has no effect.
        DashboardService.OnRefresh -= OnRefresh;
        DashboardService.OnRefresh += OnRefresh;
        await Refresh();
    }

    private void OnRefresh(object sender, System.EventArgs e)
    {
        // The event may be raised off the render dispatcher, so InvokeAsync runs Refresh there.
        // The returned task is not awaited.
        InvokeAsync(Refresh);
    }

    public void Dispose()
    {
        DashboardService.OnRefresh -= OnRefresh;
    }

    private async Task Refresh()
    {
        // Returning early leaves every count null and never touches Loading.
        if (!IsAllowedToSeeCounts)
        {
            return;
        }

        Loading = true;

        try
        {
            // When CompanyId is null, no fetch happens and Loading simply goes true and then
            // false.
            if (CompanyId != null && IsAllowedToSeeCounts)
            {
                var result = await DashboardService.GetTeamLocatorCounts(CompanyId.Value);
                if (result.ErrorCodes.Any())
                {
                    if (result.ErrorCodes.Contains(ErrorCode.Unauthorized))
                    {
                        // Assigning the parameter internally puts the card into restricted mode
                        // until the parent supplies the parameter again.
                        IsAllowedToSeeCounts = false;
                    }
                    else
                    {
                        Snackbar.Add(ErrorCode.TryAgainLaterError.GetLocalizedDescription(), Severity.Error);
                    }
                    // The field is set directly and a render is forced here. As a result, the
                    // finally block's Loading = false finds no change and does not trigger a
                    // second render.
                    _loading = false;
                    await InvokeAsync(StateHasChanged);
                    return;
                }

                var content = result.Content;

                // These values are displayed by the render that the Loading = false in the finally
                // block triggers.
                _totalMembers = content.TotalMembersCount;
                _onsiteMembers = content.OnsiteMembersCount;
                _overdueMembers = content.OverdueMembersCount;
            }
        }
        finally
        {
            Loading = false;
        }
    }

    #endregion

    #region Private methods

    private string ActionUrl()
    {
        // The internal team locator page is used only when a company is known and counts are
        // allowed. Otherwise the link goes to the public info page.
        return CompanyId != null && IsAllowedToSeeCounts ? Brirobex.WebBlazor.Components.Constants.PageUrls.Community.InternalTeamLocator :
                                              InfoWebsiteUrls.TeamLocator;
    }

    #endregion
}
