/*
 * Renders the account settings screen as vertical tabs and routes the old settings, organisation
 * and billing addresses onto one `settings?InternalTabRoute=` form. On initialisation it loads the
 * logged-in user and reads an optional `propertyId` query value. It then rewrites legacy links and
 * checks access to the restricted tabs. Until those steps finish it draws a skeleton placeholder.
 * Tab clicks are turned back into query-string navigation. When that query value changes, the
 * `InternalTabRoute` setter quietly activates the matching captured tab, so the URL and the
 * visible tab follow each other.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using MudBlazor;
using Brirobex.WebBlazor.Client.Pages.Companies;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Subscriptions;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Account;

/// <summary>
/// All five templates render this component; `SupportOldLinks` tells them apart by substring so
/// each legacy address lands on a tab.
/// </summary>
[Route("/settings")]
[Route("/Organisation/Admin/{CompanyId:long}")]
[Route("/Company/Settings")]
[Route("/companies/{CompanyId:long}/billing")]
[Route("/companies/billing")]
public class SettingsPage : ComponentBase
{
    /// <summary>
    /// Holds the last non-null tab key from the query; it also feeds `IsInitialTab` and the
    /// restricted-tab check.
    /// </summary>
    private string? _internalTabRoute;
    /// <summary>
    /// Two-way bound to the locked-billing dialog's `IsVisible`; it is set to true only by
    /// `RedirectOrBlockIfNotAllowed`.
    /// </summary>
    private bool _blockedDialogVisible;
    /// <summary>
    /// Comes from the `propertyId` query value and is passed to the billing tab. It also decides
    /// whether a non-admin is shown the locked dialog or sent home.
    /// </summary>
    private long? _propertyId;
    /// <summary>
    /// Filled only when the locked dialog is about to be shown, with the names of the active
    /// company's admins.
    /// </summary>
    private List<string>? _adminNames;
    private UserInfoDto? _currentUser;
    /// <summary>
    /// Starts true so the first render draws skeletons before `_currentUser` exists. The tab
    /// branches read that user without waiting.
    /// </summary>
    private bool _isLoading = true;

    /// <summary>
    /// These references are captured during rendering, so they stay null until the first full
    /// render. A tab that is not rendered, such as Jobs without a team locator, keeps its reference
    /// null.
    /// </summary>
    private ViewTabs? _viewTabs;
    private ViewTab? _companySettingsTab;
    private ViewTab? _profileTab;
    private ViewTab? _passwordTab;
    private ViewTab? _jobsTab;
    private ViewTab? _billingTab;

    [Inject] private ICompanyService CompanyService { get; set; } = null!;
    [Inject] private NavigationManager NavManager { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;

    [Parameter]
    [SupplyParameterFromQuery]
    public string? InternalTabRoute
    {
        get => _internalTabRoute;
        set
        {
            // Null is ignored, so a previous route survives a navigation that drops the query
            // value.
            if (value is null)
            {
                return;
            }

            _internalTabRoute = value;

            // Keys not in `Tabs`, and differences in case, leave the route stored but activate
            // nothing.
            if (!Tabs.TryGetValue(value, out ViewTab? tab))
            {
                return;
            }

            // Before the first full render `_viewTabs` is null and this is skipped. The initial
            // tab then comes from `IsInitialTab` during rendering instead.
            _viewTabs?.QuietlyActivatePage(tab);
        }
    }

    [Parameter]
    public long? CompanyId { get; set; }

    /// <summary>
    /// A new dictionary is built on each access, so it reflects the tab references captured so far.
    /// Keys are the enum names, for example "Billing".
    /// </summary>
    private Dictionary<string, ViewTab?> Tabs => new()
    {
        {SettingsTab.Company.ToString(), _companySettingsTab},
        {SettingsTab.Profile.ToString(), _profileTab},
        {SettingsTab.Password.ToString(), _passwordTab},
        {SettingsTab.Jobs.ToString(), _jobsTab},
        {SettingsTab.Billing.ToString(), _billingTab}
    };

    /// <summary>
    /// These tabs need an active company. `RedirectOrBlockIfNotAllowed` checks them, while Profile
    /// and Password are open to any logged-in user.
    /// </summary>
    private static List<string> RestrictedTabs
    {
        get
        {
            return new List<string>
            {
                SettingsTab.Company.ToString(),
                SettingsTab.Billing.ToString(),
                SettingsTab.Jobs.ToString()
            };
        }
    }

    /// <summary>
    /// Sequence numbers must stay fixed for each source position so the renderer can diff frames.
    /// The gaps, such as 37 to 40 and 57 to 60, are harmless.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_isLoading)
        {
            // Skeleton layout: a row with a one-third column of three text bars and a growing
            // column with text, a 100px square and text, then an 800px block below.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-6 pa-8");
            builder.AddAttribute(2, "style", "width: 80%");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex gap-6 w100");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex flex-column gap-8");
            builder.AddAttribute(7, "style", "width: 33%");

            builder.OpenComponent<MudSkeleton>(8);
            builder.AddComponentParameter(9, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(10, "Height", "75px");
            builder.AddComponentParameter(11, "Width", "100%");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(12);
            builder.AddComponentParameter(13, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(14, "Height", "75px");
            builder.AddComponentParameter(15, "Width", "100%");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(16);
            builder.AddComponentParameter(17, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(18, "Height", "75px");
            builder.AddComponentParameter(19, "Width", "100%");
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "d-flex flex-column gap-8 flex-grow-1");

            builder.OpenComponent<MudSkeleton>(22);
            builder.AddComponentParameter(23, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(24, "Height", "75px");
            builder.AddComponentParameter(25, "Width", "100%");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(26);
            builder.AddComponentParameter(27, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(28, "Height", "100px");
            builder.AddComponentParameter(29, "Width", "100px");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(30);
            builder.AddComponentParameter(31, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(32, "Height", "75px");
            builder.AddComponentParameter(33, "Width", "100%");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<MudSkeleton>(34);
            builder.AddComponentParameter(35, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(36, "Width", "100%");
            builder.AddComponentParameter(37, "Height", "800px");
            builder.CloseComponent();

            builder.CloseElement();
            // Returning here skips the dialog and the tabs until loading finishes.
            return;
        }

        // The dialog is rendered on every loaded pass. It shows only while `_blockedDialogVisible`
        // is true, and its button runs `ReturnToProperty`.
        builder.OpenComponent<BillingPageLockedDialog>(40);
        builder.AddComponentParameter(41, "OnButtonClicked", EventCallback.Factory.Create(this, ReturnToProperty));
        builder.AddComponentParameter(42, "Admins", _adminNames);
        builder.AddComponentParameter(43, "IsVisible", _blockedDialogVisible);
        builder.AddComponentParameter(44, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => _blockedDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "settings-page-container");

        builder.OpenComponent<PageHeader>(47);
        builder.AddComponentParameter(48, "Header", Resource.NavSettings);
        builder.AddComponentParameter(49, "HeaderFontSize", FontSize.ExtraLarge);
        builder.AddComponentParameter(50, "ShowSearchbar", false);
        builder.AddComponentParameter(51, "ShowDivider", false);
        builder.CloseComponent();

        builder.OpenComponent<ViewTabs>(52);
        builder.AddComponentParameter(53, "Class", "settings-view-tabs");
        builder.AddComponentParameter(54, "Vertical", true);
        builder.AddComponentParameter(55, "ActiveTabChanged", EventCallback.Factory.Create(this, TabChanged));
        // The first tab is not picked by default; the tab whose key equals the current route is
        // marked initial instead.
        builder.AddComponentParameter(56, "SetFirstTabByDefault", false);
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(tabsBuilder =>
        {
            tabsBuilder.OpenComponent<ViewTab>(60);
            tabsBuilder.AddComponentParameter(61, "Name", Resource.NavProfile);
            // For example, with `InternalTabRoute` "Profile" only this tab gets true. A null route
            // marks none.
            tabsBuilder.AddComponentParameter(62, "IsInitialTab", InternalTabRoute == SettingsTab.Profile.ToString());
            tabsBuilder.AddAttribute(63, "ChildContent", (RenderFragment)(tabBuilder =>
            {
                tabBuilder.OpenComponent<EditProfileTab>(64);
                tabBuilder.AddComponentParameter(65, "CurrentUser", _currentUser);
                tabBuilder.CloseComponent();
            }));
            // Capturing the reference lets `Tabs`, and so the route setter, activate this tab
            // later.
            tabsBuilder.AddComponentReferenceCapture(66, value => _profileTab = (ViewTab)value);
            tabsBuilder.CloseComponent();

            tabsBuilder.OpenComponent<ViewTab>(67);
            tabsBuilder.AddComponentParameter(68, "Name", Resource.Password);
            tabsBuilder.AddComponentParameter(69, "IsInitialTab", InternalTabRoute == SettingsTab.Password.ToString());
            tabsBuilder.AddAttribute(70, "ChildContent", (RenderFragment)(tabBuilder =>
            {
                tabBuilder.OpenComponent<ChangePasswordTab>(71);
                tabBuilder.AddComponentParameter(72, "CurrentUser", _currentUser);
                tabBuilder.CloseComponent();
            }));
            tabsBuilder.AddComponentReferenceCapture(73, value => _passwordTab = (ViewTab)value);
            tabsBuilder.CloseComponent();

            // Company, Jobs and Billing exist only for an admin with an active company. The
            // null-forgiving `.Value` calls below rely on this pattern match.
            if (_currentUser is { ActiveCompanyId: not null, IsCompanyAdmin: true })
            {
                tabsBuilder.OpenComponent<ViewTab>(74);
                tabsBuilder.AddComponentParameter(75, "Name", Resource.NavCompany);
                tabsBuilder.AddComponentParameter(76, "IsInitialTab", InternalTabRoute == SettingsTab.Company.ToString());
                tabsBuilder.AddAttribute(77, "ChildContent", (RenderFragment)(tabBuilder =>
                {
                    tabBuilder.OpenComponent<CompanySettingsTab>(78);
                    tabBuilder.AddComponentParameter(79, "CompanyId", CompanyId);
                    tabBuilder.CloseComponent();
                }));
                tabsBuilder.AddComponentReferenceCapture(80, value => _companySettingsTab = (ViewTab)value);
                tabsBuilder.CloseComponent();

                // Jobs also needs the team locator. Without it `_jobsTab` stays null, and an admin
                // who asks for Jobs is sent home.
                if (_currentUser.ActiveCompanyHasTeamLocator)
                {
                    tabsBuilder.OpenComponent<ViewTab>(81);
                    tabsBuilder.AddComponentParameter(82, "Name", Resource.NavJobs);
                    tabsBuilder.AddComponentParameter(83, "IsInitialTab", InternalTabRoute == SettingsTab.Jobs.ToString());
                    tabsBuilder.AddAttribute(84, "ChildContent", (RenderFragment)(tabBuilder =>
                    {
                        tabBuilder.OpenComponent<CompanyJobsTab>(85);
                        tabBuilder.AddComponentParameter(86, "CompanyId", (long?)_currentUser.ActiveCompanyId!.Value);
                        tabBuilder.CloseComponent();
                    }));
                    tabsBuilder.AddComponentReferenceCapture(87, value => _jobsTab = (ViewTab)value);
                    tabsBuilder.CloseComponent();
                }

                tabsBuilder.OpenComponent<ViewTab>(88);
                tabsBuilder.AddComponentParameter(89, "Name", Resource.NavBilling);
                tabsBuilder.AddComponentParameter(90, "IsInitialTab", InternalTabRoute == SettingsTab.Billing.ToString());
                tabsBuilder.AddAttribute(91, "ChildContent", (RenderFragment)(tabBuilder =>
                {
                    tabBuilder.OpenComponent<BillingTab>(92);
                    // Billing gets the active company, not the route's `CompanyId`, plus any
                    // property id from the query.
                    tabBuilder.AddComponentParameter(93, "CompanyId", _currentUser.ActiveCompanyId!.Value);
                    tabBuilder.AddComponentParameter(94, "PropertyId", _propertyId);
                    tabBuilder.CloseComponent();
                }));
                tabsBuilder.AddComponentReferenceCapture(95, value => _billingTab = (ViewTab)value);
                tabsBuilder.CloseComponent();
            }
        }));
        builder.AddComponentReferenceCapture(96, value => _viewTabs = (ViewTabs)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private bool IsRestrictedTab()
    {
        // When the route is null, `Contains` finds no match and the tab counts as unrestricted.
        return RestrictedTabs.Contains(InternalTabRoute!);
    }

    protected override async Task OnInitializedAsync()
    {
        // This must finish before the access checks, which dereference `_currentUser` with the
        // null-forgiving operator.
        _currentUser = await UserService.GetLoggedInUserAsync(false);

        if (QueryHelpers.ParseQuery(NavManager.ToAbsoluteUri(NavManager.Uri).Query)
            .TryGetValue("propertyId", out StringValues propertyId))
        {
            // A value that is not a whole number makes `long.Parse` throw and ends initialisation.
            _propertyId = long.Parse(propertyId!);
        }
        
        // Runs before the access check, which reads `InternalTabRoute` as it stands at this
        // moment.
        SupportOldLinks();
        await RedirectOrBlockIfNotAllowed();
        _isLoading = false;
        // Clearing `_isLoading` and re-rendering here swaps the skeletons for the dialog and the
        // tabs.
        await InvokeAsync(StateHasChanged);
    }

    private void SupportOldLinks()
    {
        string uri = NavManager.Uri;

        // A URI that already carries the query key is left alone; this keeps the rewrite from
        // repeating after its own navigation.
        if (uri.Contains("InternalTabRoute"))
        {
            return;
        }

        // Billing is tested first. So `/companies/5/billing` and `/companies/billing` go to
        // Billing, the organisation and company paths go to Company, and anything else, such as a
        // bare `/settings`, goes to Profile.
        if (uri.Contains("/billing"))
        {
            NavManager.NavigateTo("settings?InternalTabRoute=Billing");
        }
        else if (uri.Contains("/Organisation/Admin/") || uri.Contains("/Company/Settings"))
        {
            NavManager.NavigateTo("settings?InternalTabRoute=Company");
        }
        else
        {
            NavManager.NavigateTo("settings?InternalTabRoute=Profile");
        }
    }

    private async Task RedirectOrBlockIfNotAllowed()
    {
        if (!IsRestrictedTab())
        {
            return;
        }

        // A restricted tab with no active company goes straight home.
        if (!_currentUser!.ActiveCompanyId.HasValue)
        {
            NavManager.NavigateToHome();
            return;
        }

        if (!_currentUser.IsCompanyAdmin)
        {
            // A non-admin opening Billing with a property id stays on the page with the locked
            // dialog listing the admins. Other restricted tabs send a non-admin home.
            if (InternalTabRoute == SettingsTab.Billing.ToString() && _propertyId.HasValue)
            {
                List<CompanyAdminDto> admins =
                    await CompanyService.GetCompanyAdmins(_currentUser.ActiveCompanyId!.Value);

                _adminNames = admins.Select(a => a.Name).ToList();

                _blockedDialogVisible = true;
            }
            else
            {
                NavManager.NavigateToHome();
            }
        }
        else if (InternalTabRoute == SettingsTab.Jobs.ToString() && !_currentUser.ActiveCompanyHasTeamLocator)
        {
            NavManager.NavigateToHome();
        }
    }

    private void TabChanged()
    {
        // Finds the key equal to the active tab's `Name`. When no key matches, `path` is null and
        // nothing navigates.
        var path = Tabs
            .Select(x => x.Key)
            .FirstOrDefault(c => c == _viewTabs!.ActiveTab?.Name);

        // Skipping the current route avoids navigating to the same address when the setter
        // activates a tab.
        if (string.IsNullOrEmpty(path) || path == InternalTabRoute)
        {
            return;
        }

        NavManager.NavigateTo($"settings?InternalTabRoute={path}");
    }

    /// <summary>
    /// Handles the locked dialog's button: with a property id it opens that property's risks page,
    /// otherwise it goes home.
    /// </summary>
    private void ReturnToProperty()
    {
        if (_propertyId.HasValue)
        {
            NavManager.NavigateTo(PageUrls.Properties.Risks(_propertyId.Value));
        }
        else
        {
            NavManager.NavigateToHome();
        }
    }
}
