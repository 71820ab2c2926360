/*
 * Renders the dashboard for the logged-in user. It shows a header with a refresh button, a
 * property multi-select filter for company or property admins, and a grid of widgets fed with the
 * selected property ids. OnInitializedAsync loads the user, derives role flags, subscribes to the
 * dashboard service's OnRefresh event and runs Refresh once before clearing _initializing; until
 * then skeleton placeholders render. Refresh reloads the managed property names and rebuilds the
 * selection, while FilterPropertiesChanges updates it from the select. _selectedPropertiesFilter
 * and _selectedPropertyIds are kept in step, and the id list is what the widgets receive. Dispose
 * removes the handler added during initialization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dashboard;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Properties;
using System.Collections.Immutable;
using Serilog;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages;

/// <summary>
/// IDisposable lets the OnRefresh subscription made in OnInitializedAsync be removed when the
/// component is torn down.
/// </summary>
[Route("/dashboard")]
public class DashboardPage : ComponentBase, IDisposable
{
    [Inject]
    private IPropertyService PropertyService { get; set; }
    [Inject]
    private IDashboardService DashboardService { get; set; }
    [Inject]
    private IUserService UserService { get; set; }

    /// <summary>
    /// Property names for the active company, sorted by name in Refresh; this is the select's item
    /// list and supplies AllPropertyFilterIdsCount to the widgets.
    /// </summary>
    private List<PropertyNameDto> _managedOrOwnedProperties = new List<PropertyNameDto>();
    /// <summary>
    /// Set at the start of OnInitializedAsync; the render only dereferences it in branches guarded
    /// by !_initializing, so it is loaded by then.
    /// </summary>
    private Portable.Dtos.User.UserInfoDto _user;
    /// <summary>
    /// Items chosen in the select, bound two-way through SelectedItems and SelectedItemsChanged; it
    /// holds null if the select reports null, until Refresh rebuilds it.
    /// </summary>
    private List<PropertyNameDto> _selectedPropertiesFilter = new List<PropertyNameDto>();
    /// <summary>
    /// Ids of _selectedPropertiesFilter, handed to the widgets; rebuilt whenever the selection is
    /// replaced, so a new list instance reaches them each time.
    /// </summary>
    private List<long> _selectedPropertyIds = new List<long>();
    /// <summary>
    /// True until OnInitializedAsync finishes; while true the header and filter are hidden and
    /// skeletons show. Both initialization branches set it to false.
    /// </summary>
    private bool _initializing = true;
    /// <summary>
    /// Disables the refresh button while Refresh is loading; it starts true and stays true for a
    /// user without an active company, since Refresh then never runs.
    /// </summary>
    private bool _refreshing = true;
    private bool _isPropertyOrCompanyAdmin;
    private bool _isPayingForTasks;
    /// <summary>
    /// Becomes true the first time the user changes the filter; until then Refresh selects every
    /// property, afterwards it keeps the user's choice minus properties no longer returned.
    /// </summary>
    private bool _usedPropertiesFilter;

    /// <summary>
    /// Builds an outer flex column holding the header, the optional filter bar and a dashboard div
    /// with two MudItem columns, lg 8 and lg 4, both md 12.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-column ma-5 ma-md-10 h100");
        __builder.AddAttribute(2, "b-1emf02jkbu");
        // The header waits for initialization because it formats the user's first name.
        if (!_initializing)
        {
            __builder.OpenComponent<PageHeader>(3);
            __builder.AddComponentParameter(4, "Header", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(string.Format(Resource.WelcomeBackFormat, _user.FirstName)));
            __builder.AddComponentParameter(5, "ShowDivider", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddComponentParameter(6, "PageTitle", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Resource.Dashboard));
            __builder.AddAttribute(7, "HeaderActions", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) =>
            {
                __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Buttons.BrirobexButton>(8);
                __builder2.AddComponentParameter(9, "Disabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_refreshing));
                __builder2.AddComponentParameter(10, "Type", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Brirobex.WebBlazor.Components.Enums.ButtonType>(ButtonType.Tertiary));
                // The click only asks the dashboard service to refresh; the page reloads its own
                // data in DashboardService_OnRefresh when the service raises OnRefresh.
                __builder2.AddComponentParameter(11, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, new global::System.Action(() => DashboardService.RefreshDashboard()))));
                __builder2.AddComponentParameter(12, "StartIcon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("icon-refresh-ccw-02"));
                __builder2.AddComponentParameter(13, "IconSize", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Brirobex.WebBlazor.Components.Enums.ButtonSize>>(new global::System.Nullable<global::Brirobex.WebBlazor.Components.Enums.ButtonSize>(ButtonSize.Large)));
                __builder2.AddAttribute(14, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) =>
                {
                    __builder3.AddContent(15, Resource.Refresh);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        // The filter bar appears only for company or property admins once loading is done.
        if (!_initializing && _isPropertyOrCompanyAdmin)
        {
            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "dashboard-filters");
            __builder.AddAttribute(18, "b-1emf02jkbu");
            __builder.OpenComponent<BrirobexSelect<PropertyNameDto>>(19);
            __builder.AddComponentParameter(20, "MultiSelect", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(21, "ShowSelectAll", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(22, "SelectAllText", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Resource.AllProperties));
            __builder.AddComponentParameter(23, "SelectedItems", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>(_selectedPropertiesFilter));
            // Changes go to FilterPropertiesChanges, which also rebuilds the id list the widgets
            // read.
            __builder.AddComponentParameter(24, "SelectedItemsChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>((object)this, new global::System.Action<System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>(FilterPropertiesChanges))));
            __builder.AddComponentParameter(25, "Placeholder", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Resource.SelectProperty));
            __builder.AddComponentParameter(26, "Searchable", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(27, "Clearable", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(28, "Class", (object)"property-filter");
            __builder.AddComponentParameter(29, "ShowCount", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddComponentParameter(30, "MaxDisplayedSelectedItemTags", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
            __builder.AddComponentParameter(31, "ChipStyle", (object)"max-width: 250px;");
            __builder.AddComponentParameter(32, "FullWidth", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
            __builder.AddComponentParameter(33, "Items", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>(_managedOrOwnedProperties));
            __builder.AddComponentParameter(34, "ToStringFunc", (object)new System.Func<PropertyNameDto, string>((PropertyNameDto p) => p.Name));
            __builder.AddComponentParameter(35, "IsCurved", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            // Search runs through SearchFunc below, not the select's own matching.
            __builder.AddComponentParameter(36, "SearchFunc", (object)new global::System.Func<Portable.Dtos.Properties.PropertyNameDto, string, bool>(SearchFunc));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        __builder.OpenElement(37, "div");
        __builder.AddAttribute(38, "class", "dashboard");
        __builder.AddAttribute(39, "b-1emf02jkbu");
        __builder.OpenComponent<MudItem>(40);
        __builder.AddComponentParameter(41, "md", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
        __builder.AddComponentParameter(42, "lg", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(8));
        __builder.AddComponentParameter(43, "class", (object)"d-flex flex-column gap-6 first-column");
        __builder.AddAttribute(44, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            // While loading, three 130px wave skeletons stand in for the first column.
            if (_initializing)
            {
                __builder2.OpenComponent<global::MudBlazor.MudStack>(45);
                __builder2.AddAttribute(46, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                    __builder3.OpenComponent<global::MudBlazor.MudSkeleton>(47);
                    __builder3.AddComponentParameter(48, "SkeletonType", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.SkeletonType>(global::MudBlazor.SkeletonType.Rectangle));
                    __builder3.AddComponentParameter(49, "Animation", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Animation>(global::MudBlazor.Animation.Wave));
                    __builder3.AddComponentParameter(50, "Height", (object)"130px");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(51, "\r\n                    ");
                    __builder3.OpenComponent<global::MudBlazor.MudSkeleton>(52);
                    __builder3.AddComponentParameter(53, "SkeletonType", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.SkeletonType>(global::MudBlazor.SkeletonType.Rectangle));
                    __builder3.AddComponentParameter(54, "Animation", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Animation>(global::MudBlazor.Animation.Wave));
                    __builder3.AddComponentParameter(55, "Height", (object)"130px");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(56, "\r\n                    ");
                    __builder3.OpenComponent<global::MudBlazor.MudSkeleton>(57);
                    __builder3.AddComponentParameter(58, "SkeletonType", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.SkeletonType>(global::MudBlazor.SkeletonType.Rectangle));
                    __builder3.AddComponentParameter(59, "Animation", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Animation>(global::MudBlazor.Animation.Wave));
                    __builder3.AddComponentParameter(60, "Height", (object)"130px");
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }
            else
            {
                // Shown to every user once loaded; it gets both the selected ids and the total
                // count, so 3 of 10 properties selected passes three ids and 10.
                __builder2.OpenComponent<CheckInGraphWidget>(61);
                __builder2.AddComponentParameter(62, "SelectedPropertyFilterIds", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<System.Int64>>(_selectedPropertyIds));
                __builder2.AddComponentParameter(63, "AllPropertyFilterIdsCount", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int64>((long)_managedOrOwnedProperties.Count));
                // ActiveCompanyId is nullable here; for a user without an active company the
                // widgets receive null.
                __builder2.AddComponentParameter(64, "CompanyId", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Int64>>(_user.ActiveCompanyId));
                __builder2.CloseComponent();
                if (_isPropertyOrCompanyAdmin)
                {
                    // Only admins see the risks and incidents counts; whether company incidents
                    // are enabled comes from the user record.
                    __builder2.OpenComponent<RisksIncidentsCountWidget>(65);
                    __builder2.AddComponentParameter(66, "SelectedPropertyFilterIds", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<System.Int64>>(_selectedPropertyIds));
                    __builder2.AddComponentParameter(67, "AllPropertyFilterIdsCount", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int64>((long)_managedOrOwnedProperties.Count));
                    __builder2.AddComponentParameter(68, "CompanyId", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Int64>>(_user.ActiveCompanyId));
                    __builder2.AddComponentParameter(69, "CompanyIncidentsEnabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_user.ActiveCompanyHasCompanyIncidentsEnabled));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<TeamLocatorWidget>(70);
                __builder2.AddComponentParameter(71, "CompanyId", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Int64>>(_user.ActiveCompanyId));
                // Counts are allowed only when the active company has team locator and the user is
                // a team leader or company admin; a company admin in a company without team
                // locator gets false.
                __builder2.AddComponentParameter(72, "IsAllowedToSeeCounts", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_user.ActiveCompanyHasTeamLocator && (_user.IsTeamLeader || _user.IsCompanyAdmin)));
                __builder2.CloseComponent();
                // The tasks widget shows only when the active company has tasks on web enabled.
                if (_isPayingForTasks)
                {
                    __builder2.OpenComponent<TasksWidget>(73);
                    __builder2.CloseComponent();
                }
            }
        }));
        __builder.CloseComponent();
        // _isPropertyOrCompanyAdmin is set before the first Refresh is awaited, so a render during
        // that await shows this column with its 100% high skeleton.
        if (_isPropertyOrCompanyAdmin)
        {
            __builder.OpenComponent<MudItem>(74);
            __builder.AddComponentParameter(75, "md", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(12));
            __builder.AddComponentParameter(76, "lg", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(4));
            __builder.AddComponentParameter(77, "Class", (object)"second-column");
            __builder.AddAttribute(78, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                if (_initializing)
                {
                    __builder2.OpenComponent<global::MudBlazor.MudSkeleton>(79);
                    __builder2.AddComponentParameter(80, "SkeletonType", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.SkeletonType>(global::MudBlazor.SkeletonType.Rectangle));
                    __builder2.AddComponentParameter(81, "Animation", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Animation>(global::MudBlazor.Animation.Wave));
                    __builder2.AddComponentParameter(82, "Height", (object)"100%");
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.OpenComponent<LiveVisitorListWidget>(83);
                    // Uses ActiveCompany.Id because this widget takes a non-nullable long; the
                    // column only renders for admins, a flag set only when ActiveCompanyId has a
                    // value.
                    __builder2.AddComponentParameter(84, "CompanyId", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int64>(_user.ActiveCompany.Id));
                    __builder2.AddComponentParameter(85, "PropertyFilterIds", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<System.Int64>>(_selectedPropertyIds));
                    __builder2.AddComponentParameter(86, "AllProperties", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Portable.Dtos.Properties.PropertyNameDto>>(_managedOrOwnedProperties));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Loads the user with GetLoggedInUserAsync(false). Without an active company no properties
    /// load, no refresh handler is added and the flags stay false, so only the header, check-in
    /// graph and team locator render, with a null CompanyId.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _user = await UserService.GetLoggedInUserAsync(false);
        if (!_user.ActiveCompanyId.HasValue)
        {
            _initializing = false;
        }
        else
        {
            // An admin here is either a company admin or a property admin in any team of the
            // active company.
            _isPropertyOrCompanyAdmin = (_user.IsCompanyAdmin || _user.IsPropertyAdminInAnyTeamForActiveCompany);
            _isPayingForTasks = _user.ActiveCompanyHasTasksOnWebEnabled;

            // ClearOnRefresh runs before this page adds its handler, so whatever it clears cannot
            // include the handler added next.
            DashboardService.ClearOnRefresh();
            DashboardService.OnRefresh += DashboardService_OnRefresh;
            // The first Refresh runs while _initializing is still true, so its StateHasChanged
            // still shows skeletons; clearing the flag and rendering again shows the widgets with
            // the loaded selection.
            await Refresh();
            _initializing = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// InvokeAsync runs Refresh on the component's dispatcher, since the event may be raised
    /// outside it; the returned task is discarded.
    /// </summary>
    private void DashboardService_OnRefresh(object sender, EventArgs e)
    {
        InvokeAsync(Refresh);
    }

    /// <summary>
    /// If the handler was never added, because the user had no active company, removing it leaves
    /// the delegate unchanged.
    /// </summary>
    public void Dispose() => DashboardService.OnRefresh -= DashboardService_OnRefresh;

    private async Task Refresh()
    {
        // Same guard as initialization, in case the handler fires for a user without an active
        // company.
        if (!_user.ActiveCompanyId.HasValue)
        {
            return;
        }
        _refreshing = true;

        // The unsorted result is reused below to build the id set.
        var managementProperties = await PropertyService.GetManagedPropertiesNames(_user.ActiveCompanyId.Value);
        _managedOrOwnedProperties = managementProperties
            .OrderBy(p => p.Name)
            .ToList();

        if (_usedPropertiesFilter)
        {
            // Keeps previously selected properties whose ids are still returned: a selection of
            // ids 1 and 4 against returned ids 1, 2 and 3 leaves only 1. Matching is by Id, so the
            // kept entries are the old objects, not the fresh ones.
            var managedOrOwnedPropertyIds = managementProperties
                .Select(p => p.Id)
                .ToImmutableHashSet();

            // The coalesce covers a null selection stored by FilterPropertiesChanges.
            _selectedPropertiesFilter = (_selectedPropertiesFilter ?? new List<PropertyNameDto>())
                .Where(p => managedOrOwnedPropertyIds.Contains(p.Id))
                .ToList();
        }
        else
        {
            // Before any user change everything is selected; ToList makes a separate list, so
            // edits to the selection leave the item list intact.
            _selectedPropertiesFilter = _managedOrOwnedProperties.ToList();
        }
        // Both branches end here so the id list always matches the rebuilt selection.
        _selectedPropertyIds = _selectedPropertiesFilter
            .Select(p => p.Id)
            .ToList();

        _refreshing = false;
        // Renders again with the button enabled and the new lists.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Case-insensitive substring match made by lowering both sides: "main" matches "Main Street".
    /// A blank or whitespace search matches every item; a null property or name gives false.
    /// </summary>
    private bool SearchFunc(PropertyNameDto property, string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return true;
        }
        else
        {
            return (property?.Name?.ToLower().Contains(searchText.ToLower())) == true;
        }
    }

    /// <summary>
    /// Called through an EventCallback created with this component as receiver, so Blazor
    /// re-renders the page afterwards without an explicit StateHasChanged.
    /// </summary>
    private void FilterPropertiesChanges(List<PropertyNameDto> filterProperties)
    {
        // Only the first change flips the flag and writes the log entry; later changes skip both.
        if (!_usedPropertiesFilter)
        {
            _usedPropertiesFilter = true;
            Log.Information("Changed property filter on dashboard");
        }
        _selectedPropertiesFilter = filterProperties;
        // A null list from the select yields an empty id list, while _selectedPropertiesFilter
        // stays null until Refresh coalesces it.
        if (_selectedPropertiesFilter == null)
        {
            _selectedPropertyIds = new List<long>();
        }
        else
        {
            _selectedPropertyIds = _selectedPropertiesFilter
                .Select(p => p.Id)
                .ToList();
        }
    }
}
