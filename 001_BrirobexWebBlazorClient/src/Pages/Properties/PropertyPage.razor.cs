/*
 * Routes one property's page by id and tab segment, and renders a header (title, back button, tab
 * bar or mobile menu) above the component for the selected tab. On the first render it starts the
 * JavaScript header hider, sets up analytics, loads the property summary and resolves the current
 * tab. It then subscribes to subscription and group change events, which refetch the summary and
 * re-render. GetTabs derives the tab list from the summary's feature flags and feeds the desktop
 * bar, the mobile menu and the current-tab lookup. SetCurrentTab reports a tracking event when the
 * selected tab is locked. Dispose tears the header hider down and removes both event handlers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

/// <summary>
/// The legacy form puts the tab before the id; the last form passes any extra path after the tab to
/// TabRoute, which only the incidents tab receives.
/// </summary>
[Route("/Farm/{TabUrl}/{PropertyId:long}")]
[Route("/properties/{PropertyId:long}/{TabUrl}")]
[Route("/properties/{PropertyId:long}/{TabUrl}/{*TabRoute}")]
public class PropertyPage : ComponentBase, IDisposable
{
    private const string CheckInQuestionsUrl = "check-in-questions";
    private const string CheckInRulesUrl = "check-in-rules";
    private const string BlocksUrl = "blocks";
    private const string SettingsUrl = "settings";
    private const string VisitorsUrl = "visitors";
    private const string RisksUrl = "risks";
    private const string IncidentsUrl = "incidents";
    private const string EmergencyPlanUrl = "emergency-plan";
    private const string JobsUrl = "jobs";
    private const string KioskSettingsUrl = "kiosk-settings";
    private const string TeamsUrl = "teams";
    private const string MappingUrl = "mapping";

    /// <summary>
    /// SVG child markup, handed to MudMenu as its Icon.
    /// </summary>
    private const string MenuIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><rect height=\"2\" width=\"18\" x=\"3\" y=\"3\"/><rect height=\"2\" width=\"18\" x=\"3\" y=\"19\"/><rect height=\"2\" width=\"18\" x=\"3\" y=\"11\"/></g></g>";
    /// <summary>
    /// SVG child markup, used as the start icon of the upgrade item in the mobile menu.
    /// </summary>
    private const string LockIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm6-9h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6h1.9c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm0 12H6V10h12v10z\"/>";

    [Parameter]
    public long PropertyId { get; set; }
    [Parameter]
    public string TabUrl
    {
        get => _tabUrl;
        // Lower-casing makes the tab segment case-insensitive against the lower-case Url
        // constants, so "/properties/42/Risks" selects the risks tab.
        set => _tabUrl = value.ToLower();
    }

    [Parameter]
    public string? TabRoute { get; set; }

    /// <summary>
    /// The three query-string ids are forwarded only to the risks tab and, for the converted task
    /// id, also to the incidents tab.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "riskReport")]
    public long? RiskReportId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "convertedTask")]
    public long? NewlyConvertedTaskId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "risk")]
    public long? RiskId { get; set; }

    [Inject]
    private ICompanyService CompanyService { get; set; }
    [Inject]
    private ISettings Settings { get; set; }
    [Inject]
    private IJSRuntime Js { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IPropertyService PropertyService { get; set; }

    /// <summary>
    /// Null until the first-render fetch completes, and again if a reload returns nothing; the
    /// header shows skeletons and no tab content is rendered while it is null.
    /// </summary>
    private PropertySummaryDto? Property { get; set; }
    private bool IsPublicProperty => Property?.Features?.IsPublicProperty is true;

    /// <summary>
    /// Sequence numbers are fixed per call site, not per loop pass, so the tab and skeleton loops
    /// reuse theirs; Blazor diffs on them, so keep them constant and unique within each builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The header is skipped when the JavaScript hider reports it hidden or the tab segment is
        // in the no-header set; tab content below is still rendered.
        if (ShouldRenderHeaderMenu())
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "no-print title-bar");
            if (Property != null)
            {
                // Mobile layout (hidden from the lg breakpoint up): optional back button, centred
                // name and a menu holding the tabs.
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "d-lg-none");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "d-flex align-center");
                // Only public properties get a back button, which leads to their group or to the
                // managed properties list.
                if (Property.Features.IsPublicProperty)
                {
                    builder.OpenComponent<MudButton>(6);
                    builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateBack));
                    builder.AddComponentParameter(8, "StartIcon", "icon-chevron-left");
                    builder.AddComponentParameter(9, "Class", "back-button");
                    builder.CloseComponent();
                }

                builder.OpenComponent<MudText>(10);
                builder.AddComponentParameter(11, "Class", "flex-grow-1");
                builder.AddComponentParameter(12, "Typo", Typo.subtitle1);
                builder.AddComponentParameter(13, "Align", Align.Center);
                // The lambda reads Property when the fragment renders, not when it is created.
                builder.AddAttribute(14, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(15, Property.Name)));
                builder.CloseComponent();

                builder.OpenComponent<MudMenu>(16);
                builder.AddComponentParameter(17, "Icon", MenuIcon);
                builder.AddComponentParameter(18, "Size", Size.Large);
                builder.AddComponentParameter(19, "Class", "popup-menu");
                builder.AddComponentParameter(20, "ListClass", "dark-popup-menu");
                builder.AddComponentParameter(21, "AnchorOrigin", Origin.BottomRight);
                builder.AddComponentParameter(22, "Dense", true);
                // The menu content is RenderMobileMenu, so mobile and desktop list the same
                // visible tabs.
                builder.AddAttribute(23, "ChildContent", (RenderFragment)RenderMobileMenu);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                // Desktop layout: a quarter-width back column, a half-width title and an empty
                // quarter-width spacer that keeps the title centred.
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "d-none d-lg-block");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "d-flex");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "quarter-width");
                if (Property.Features.IsPublicProperty)
                {
                    builder.OpenComponent<MudButton>(30);
                    builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateBack));
                    builder.AddComponentParameter(32, "StartIcon", "icon-chevron-left");
                    builder.AddComponentParameter(33, "IconClass", "back-button-chevron");
                    builder.AddComponentParameter(34, "Class", "back-button pl-6");
                    builder.AddComponentParameter(35, "FullWidth", true);
                    builder.AddAttribute(36, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.OpenElement(37, "div");
                        buttonBuilder.AddAttribute(38, "style", "max-width: 350px;");
                        buttonBuilder.OpenComponent<BrirobexText>(39);
                        buttonBuilder.AddComponentParameter(40, "Size", FontSize.Small);
                        buttonBuilder.AddComponentParameter(41, "Weight", FontWeight.SemiBold);
                        buttonBuilder.AddComponentParameter(42, "Color", (FontColor?)FontColor.Secondary);
                        buttonBuilder.AddComponentParameter(43, "ConcatenateText", true);
                        buttonBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(textBuilder =>
                            textBuilder.AddContent(45, Property.PropertyGroup?.GroupName ?? Resource.AllProperties)));
                        buttonBuilder.CloseComponent();
                        buttonBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "half-width");
                builder.OpenComponent<MudText>(48);
                builder.AddComponentParameter(49, "Class", "py-2");
                builder.AddComponentParameter(50, "Typo", Typo.h6);
                builder.AddComponentParameter(51, "Align", Align.Center);
                builder.AddAttribute(52, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(53, Property.Name)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(54, "<div class=\"quarter-width\"></div>");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Placeholder shown while the summary is loading, sized roughly like the loaded
                // header.
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "d-flex");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "quarter-width d-flex align-center");
                builder.OpenComponent<MudSkeleton>(59);
                builder.AddComponentParameter(60, "SkeletonType", SkeletonType.Text);
                builder.AddComponentParameter(61, "Width", "80px");
                builder.AddComponentParameter(62, "Height", "30px");
                builder.CloseComponent();
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "d-lg-none");
                builder.OpenComponent<MudSkeleton>(65);
                builder.AddComponentParameter(66, "SkeletonType", SkeletonType.Text);
                builder.AddComponentParameter(67, "Width", "80px");
                builder.AddComponentParameter(68, "Height", "30px");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "half-width d-flex justify-center");
                builder.OpenComponent<MudSkeleton>(71);
                builder.AddComponentParameter(72, "SkeletonType", SkeletonType.Text);
                builder.AddComponentParameter(73, "Width", "320px");
                builder.AddComponentParameter(74, "Height", "50px");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenComponent<MudDivider>(75);
            builder.AddComponentParameter(76, "Class", "flex-grow-0");
            builder.AddComponentParameter(77, "Style", "background-color: var(--web-harvest-midnight-500); border-width: 0; height: 1px;");
            builder.CloseComponent();

            // Desktop-only tab bar; on smaller screens the tabs are reached through the mobile
            // menu.
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "d-none d-lg-block");
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "no-print tab-bar px-8 pt-2 pb-1 d-flex align-end");
            if (Property != null)
            {
                foreach (var tab in GetTabs().Where(t => t.IsVisible))
                {
                    builder.OpenComponent<HeaderBarTab>(82);
                    builder.AddComponentParameter(83, "Tab", tab);
                    // The tab component calls NavigateToTab itself when clicked.
                    builder.AddComponentParameter(84, "TabClicked", new Action<PropertyTab>(NavigateToTab));
                    // Compares the tab's display title, not its Url, with the visitors segment.
                    builder.AddComponentParameter(85, "IsBeta", tab.Title.StartsWith(VisitorsUrl));
                    // Prefix match against the lower-cased segment; "blocks" highlights no tab
                    // even though it renders the mapping tab.
                    builder.AddComponentParameter(86, "IsHighlighted", TabUrl.StartsWith(tab.Url));
                    builder.CloseComponent();
                }

                // The upgrade button appears only for public properties that are not paid.
                if (IsUpgradeableProperty)
                {
                    builder.OpenComponent<BrirobexButton>(87);
                    builder.AddComponentParameter(88, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnUpgradeClicked));
                    builder.AddComponentParameter(89, "Class", "ma-1");
                    builder.AddAttribute(90, "ChildContent", (RenderFragment)(upgradeBuilder => upgradeBuilder.AddContent(91, Resource.Upgrade)));
                    builder.CloseComponent();
                }
            }
            else
            {
                // Eight text skeletons stand in for the tab buttons until the summary arrives.
                for (var i = 0; i < 8; i++)
                {
                    builder.OpenComponent<MudSkeleton>(92);
                    builder.AddComponentParameter(93, "SkeletonType", SkeletonType.Text);
                    builder.AddComponentParameter(94, "Width", "100px");
                    builder.AddComponentParameter(95, "Height", "40px");
                    builder.AddComponentParameter(96, "Class", "my-1 mx-2");
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        if (Property != null)
        {
            // Descendant tab components receive PropertyId as a cascading long rather than as a
            // parameter.
            builder.OpenComponent<CascadingValue<long>>(97);
            builder.AddComponentParameter(98, "Value", PropertyId);
            builder.AddAttribute(99, "ChildContent", (RenderFragment)RenderTabContent);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Menu item content for the mobile header; each item both handles its own click and hosts a
    /// HeaderBarTab wired to the same navigation.
    /// </summary>
    private void RenderMobileMenu(RenderTreeBuilder builder)
    {
        foreach (var tab in GetTabs().Where(t => t.IsVisible))
        {
            builder.OpenComponent<MudMenuItem>(0);
            // The lambda captures the loop variable; a C# foreach gives each pass its own tab, so
            // each item navigates to its own tab.
            builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToTab(tab)));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<HeaderBarTab>(3);
                itemBuilder.AddComponentParameter(4, "Tab", tab);
                itemBuilder.AddComponentParameter(5, "TabClicked", new Action<PropertyTab>(NavigateToTab));
                itemBuilder.AddComponentParameter(6, "IsBeta", tab.Title.StartsWith(VisitorsUrl));
                itemBuilder.AddComponentParameter(7, "IsHighlighted", TabUrl.StartsWith(tab.Url));
                itemBuilder.AddComponentParameter(8, "ButtonClass", "justify-start");
                itemBuilder.CloseComponent();
                itemBuilder.OpenComponent<MudDivider>(9);
                itemBuilder.AddComponentParameter(10, "Light", true);
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        if (IsUpgradeableProperty)
        {
            builder.OpenComponent<MudMenuItem>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<BrirobexButton>(13);
                itemBuilder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnUpgradeClicked));
                itemBuilder.AddComponentParameter(15, "StartIcon", LockIcon);
                itemBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(upgradeBuilder => upgradeBuilder.AddContent(17, Resource.Upgrade)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Chooses the tab component from the lower-cased segment; a segment matching no case renders
    /// nothing under the header.
    /// </summary>
    private void RenderTabContent(RenderTreeBuilder builder)
    {
        switch (TabUrl)
        {
            case SettingsUrl:
                builder.OpenComponent<PropertySettingsTab>(0);
                builder.CloseComponent();
                break;
            case BlocksUrl:
            case MappingUrl:
                builder.OpenComponent<PropertyMappingTab>(1);
                // "blocks" has no entry in GetTabs, so _currentTab is null there and the mapping
                // tab falls back to unlocked.
                builder.AddComponentParameter(2, "IsUnlocked", _currentTab?.IsUnlocked ?? true);
                builder.CloseComponent();
                break;
            case CheckInRulesUrl:
                builder.OpenComponent<PropertyRulesTab>(3);
                builder.AddComponentParameter(4, "IsPublicProperty", IsPublicProperty);
                // The remaining cases read IsUnlocked from the tab whose Url equals TabUrl
                // exactly.
                builder.AddComponentParameter(5, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case CheckInQuestionsUrl:
                builder.OpenComponent<CheckInQuestionsTab>(6);
                builder.AddComponentParameter(7, "IsPublicProperty", IsPublicProperty);
                builder.AddComponentParameter(8, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case TeamsUrl:
                builder.OpenComponent<PropertyTeamsTab>(9);
                builder.AddComponentParameter(10, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case VisitorsUrl:
                builder.OpenComponent<PropertyVisitorsTab>(11);
                builder.AddComponentParameter(12, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case RisksUrl:
                builder.OpenComponent<PropertyRisksTab>(13);
                builder.AddComponentParameter(14, "IsUnlocked", _currentTab.IsUnlocked);
                builder.AddComponentParameter(15, "RiskReportId", RiskReportId);
                builder.AddComponentParameter(16, "RiskId", RiskId);
                builder.AddComponentParameter(17, "NewlyConvertedTaskId", NewlyConvertedTaskId);
                builder.CloseComponent();
                break;
            case IncidentsUrl:
                builder.OpenComponent<PropertyIncidentsTab>(18);
                // Only the incidents tab receives the rest of the path captured by the catch-all
                // route.
                builder.AddComponentParameter(19, "SubRoute", TabRoute);
                builder.AddComponentParameter(20, "IsUnlocked", _currentTab.IsUnlocked);
                builder.AddComponentParameter(21, "NewlyConvertedTaskId", NewlyConvertedTaskId);
                builder.CloseComponent();
                break;
            case EmergencyPlanUrl:
                builder.OpenComponent<PropertyEmergencyPlanTab>(22);
                builder.AddComponentParameter(23, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case JobsUrl:
                builder.OpenComponent<PropertyJobsTab>(24);
                builder.AddComponentParameter(25, "IsPublicProperty", IsPublicProperty);
                builder.AddComponentParameter(26, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
            case KioskSettingsUrl:
                builder.OpenComponent<PropertyKioskSettingsTab>(27);
                builder.AddComponentParameter(28, "IsUnlocked", _currentTab.IsUnlocked);
                builder.CloseComponent();
                break;
        }
    }

    /// <summary>
    /// Data loading happens after the first render, so the page first paints with skeletons and
    /// then re-renders with the summary.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            _headerHider = new PropertyPageHeaderHiderInteropWrapper(Js);
            // Setup is started but not awaited here, so it runs alongside analytics setup and the
            // property fetch and is awaited just before the re-render.
            var setupHeaderHiderTask = _headerHider.Setup(isHidden =>
            {
                _headerIsHidden = isHidden;
                // The callback can arrive from JavaScript outside the renderer's context, so the
                // re-render is marshalled through InvokeAsync.
                InvokeAsync(StateHasChanged);
            });

            // _segment must be assigned before SetCurrentTab can send tracking; earlier
            // OnParametersSetAsync calls return before reaching it because Property is still null.
            _segment = new SegmentAnalyticsWrapper(Js, Settings.SegmentWriteKey);
            await _segment.Init();
            
            // If no summary comes back, the user is sent to the root page.
            Property = await PropertyService.GetPropertySummaryById(PropertyId);
            if (Property == null)
            {
                NavigationManager.NavigateTo("/");
            }

            // Parameters were set before the summary existed, so the current tab is resolved again
            // now that GetTabs can return tabs.
            await SetCurrentTab();
            await setupHeaderHiderTask;
            await InvokeAsync(StateHasChanged);
            // Removing before adding keeps at most one handler attached if this branch ever runs
            // twice.
            CompanyService.SubscriptionChanged -= OnSubscriptionChanged; // Safety check to ensure we don't add the listener twice
            CompanyService.SubscriptionChanged += OnSubscriptionChanged;
            
            PropertyService.GroupChanged -= OnGroupChanged; // Safety check to ensure we don't add the listener twice
            PropertyService.GroupChanged += OnGroupChanged;
        }
    }
    
    /// <summary>
    /// Event handlers are synchronous, so the reload is started fire-and-forget through the
    /// FireForgetSafely extension.
    /// </summary>
    protected void OnGroupChanged(object? sender, EventArgs e) => ReloadProperty().FireForgetSafely();

    /// <summary>
    /// Runs on every route change, such as switching tabs, so _currentTab and locked-tab tracking
    /// follow TabUrl.
    /// </summary>
    protected override async Task OnParametersSetAsync() => await SetCurrentTab();

    private void OnSubscriptionChanged(object? sender, EventArgs e) => ReloadProperty().FireForgetSafely();

    /// <summary>
    /// Refetches the summary so feature flags, badge counts and group reflect the change,
    /// recomputes the current tab and re-renders through InvokeAsync because the triggering event
    /// may arrive off the render context.
    /// </summary>
    private async Task ReloadProperty()
    {
        Property = await PropertyService.GetPropertySummaryById(PropertyId);
        await SetCurrentTab();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Finds the tab whose Url equals TabUrl and, only when that tab exists and is locked, sends a
    /// "Page Visited" track event.
    /// </summary>
    private async Task SetCurrentTab()
    {
        if (Property == null) return;

        _currentTab = GetTabs().FirstOrDefault(t => t.Url == TabUrl);

        // The pattern is true both for no matching tab and for an unlocked tab; either way nothing
        // is tracked.
        if (_currentTab is not { IsUnlocked: false })
        {
            return;
        }

        // Example: an unpaid property on "risks" with risks disabled sends page_name "risksLocked"
        // and property_is_paid_for "False".
        await _segment.SendTrack("Page Visited", new Dictionary<string, string>
        {
            { "page_name", _currentTab.Url + "Locked" },
            { "property_name", Property.Name },
            { "property_is_paid_for", Property.Features.IsPaid.ToString() }
        });
        return;
    }

    private void NavigateToTab(PropertyTab tab)
    {
        // Always builds the "/properties/{id}/{tab}" form, so the legacy "/Farm" route is left
        // after the first tab click.
        NavigationManager.NavigateTo($"/properties/{PropertyId}/{tab.Url}/");
    }

    private void OnUpgradeClicked()
    {
        // A relative URI, which NavigationManager resolves against the app's base URI, opening the
        // billing tab of settings for this property.
        NavigationManager.NavigateTo($"settings?InternalTabRoute=Billing&propertyId={PropertyId}");
    }

    /// <summary>
    /// Reached only from the back buttons, which render only when Property is loaded and public.
    /// </summary>
    private void NavigateBack()
    {
        if (Property.PropertyGroup is not null)
        {
            NavigationManager.NavigateTo(PageUrls.PropertyGroup(Property.CompanyId, Property.PropertyGroup.GroupId));
        }
        else
        {
            NavigationManager.NavigateTo(PageUrls.ManagedProperties());
        }
    }

    private bool IsUpgradeableProperty => Property != null && Property.Features.IsPublicProperty && !Property.Features.IsPaid;

    /// <summary>
    /// Builds a new list on each call from the current summary, so flag changes show up after a
    /// reload; list order is the display order in both the bar and the menu.
    /// </summary>
    private IEnumerable<PropertyTab> GetTabs()
    {
        // Returns no tabs while the summary is missing, which also leaves _currentTab null.
        if (Property is null) return [];

        var features = Property.Features;
        var isPublicProperty = features.IsPublicProperty;
        var isCheckInQuestionsFeatureVisible = features.IsCheckInQuestionsFeatureEnabled;
        var isRisksFeatureVisible = features.IsRisksFeatureEnabled;
        var isInductionsFeatureVisible = features.IsVisitorInductionsFeatureEnabled;
        var isKioskFeatureVisible = features.IsKioskFeatureEnabled;

        // IsVisible decides whether a tab is listed; IsUnlocked is handed to the tab component and
        // drives locked-page tracking.
        return new List<PropertyTab>
        {
            new()
            {
                Title = Resource.Info,
                Url = SettingsUrl,
                IsVisible = true,
                IsUnlocked = true
            },
            new()
            {
                Title = Resource.Mapping,
                Url = MappingUrl,
                IsVisible = true,
                IsUnlocked = true
            },
            new()
            {
                Title = Resource.PropertyTabCheckInRules,
                Url = CheckInRulesUrl,
                IsVisible = true,
                IsUnlocked = features.IsPropertyRulesFeatureEnabled
            },
            new()
            {
                Title = Resource.PropertyTabCheckInQuestions,
                Url = CheckInQuestionsUrl,
                IsVisible = true,
                IsUnlocked = isCheckInQuestionsFeatureVisible
            },
            new()
            {
                Title = Resource.PropertyTabTeams,
                Url = TeamsUrl,
                IsVisible = isPublicProperty,
                IsUnlocked = isPublicProperty
            },
            new()
            {
                Title = Resource.PropertyTabVisitors,
                Url = VisitorsUrl,
                IsVisible = isPublicProperty,
                IsUnlocked = isInductionsFeatureVisible,
            },
            new()
            {
                Title = Resource.PropertyTabRisks,
                Url = RisksUrl,
                IsVisible = true,
                IsUnlocked = isRisksFeatureVisible,
                BadgeCount = Property.NumberOfNewRisks
            },
            new()
            {
                Title = Resource.PropertyTabIncidents,
                Url = IncidentsUrl,
                IsVisible = isPublicProperty,
                IsUnlocked = features.IsIncidentsFeatureEnabled,
                BadgeCount = Property.NumberOfNewIncidents
            },
            new()
            {
                Title = Resource.PropertyTabEmergencyPlan,
                Url = EmergencyPlanUrl,
                IsVisible = true,
                IsUnlocked = features.IsEmergencyPlanFeatureEnabled
            },
            new()
            {
                Title = Resource.PropertyTabJobs,
                Url = JobsUrl,
                IsVisible = true,
                IsUnlocked = features.IsPropertyJobsFeatureEnabled
            },
            new()
            {
                Title = Resource.PropertyTabKiosk,
                Url = KioskSettingsUrl,
                IsVisible = isPublicProperty,
                IsUnlocked = isKioskFeatureVisible
            },
        };
    }

    /// <summary>
    /// Compared with TabUrl after lower-casing, using the default case-sensitive string comparer.
    /// </summary>
    private readonly ISet<string> _urlsWithoutHeaderMenu = new HashSet<string>
    {
        "RiskDetails",
        "RiskReportDetails"
    };

    /// <summary>
    /// _headerIsHidden is set only by the header hider callback registered in OnAfterRenderAsync.
    /// </summary>
    private bool ShouldRenderHeaderMenu()
    {
        return !_headerIsHidden && !_urlsWithoutHeaderMenu.Contains(TabUrl);
    }

    /// <summary> Tear down the resources allocated above </summary>
    public async void Dispose()
    {
        // _headerHider is assigned only during the first render.
        await _headerHider.TearDown();
        CompanyService.SubscriptionChanged -= OnSubscriptionChanged;
        PropertyService.GroupChanged -= OnGroupChanged;
    }

    /// <summary>
    /// The tab whose Url equals TabUrl, or null when no tab matches or the summary is not loaded.
    /// </summary>
    private PropertyTab? _currentTab;

    /// <summary>
    /// Created on first render and torn down in Dispose.
    /// </summary>
    private PropertyPageHeaderHiderInteropWrapper _headerHider;
    private SegmentAnalyticsWrapper _segment;
    private bool _headerIsHidden;
    
    private string _tabUrl;
}
