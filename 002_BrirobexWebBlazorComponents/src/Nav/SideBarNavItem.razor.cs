/*
 * Renders one sidebar entry from an AbstractNavItem: either a single link, or a collapsible group
 * header followed by its child links. Active highlighting and initial expansion both come from
 * comparing the current path with each item's ActiveForUrls prefixes. The component listens to
 * NavigationManager.LocationChanged from initialization until Dispose, and to the item's OnChanged
 * hook, re-rendering on either through InvokeAsync. Expansion is two-way bindable through
 * IsExpanded and IsExpandedChanged and is toggled by clicks on the group header.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Nav;

public class SideBarNavItem : ComponentBase, IDisposable
{
    /// <summary>
    /// Pixel height assumed per child row when the expanded group's list height is computed.
    /// </summary>
    private const int NavItemHeight = 44;
    private const string CssScope = "b-fpf4w31qno";
    private AbstractNavItem _abstractItem;
    private bool _isExpanded;

    [Parameter]
    public AbstractNavItem AbstractItem
    {
        get => _abstractItem;
        set
        {
            // Reassigning the same instance is a no-op, so a parent re-render that passes the same
            // item doesn't reset expansion the user has toggled.
            if (_abstractItem == value) return;
            _abstractItem = value;
            // Runs after the field is stored because IsNavGroupExpanded reads AbstractItem;
            // expansion is derived from the URL only here, when a different item arrives, not on
            // later navigation.
            IsExpanded = IsNavGroupExpanded();
            // Plain assignment rather than +=, so the item notifies only the component it was most
            // recently given to; value must not be null here.
            value.OnChanged = OnChanged;
        }
    }

    [Parameter]
    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            if (_isExpanded == value) return;
            _isExpanded = value;
            // Notifies the parent of every real change, including the one made while AbstractItem
            // is being set; the returned task is not awaited.
            IsExpandedChanged.InvokeAsync(value);
        }
    }
    [Parameter] public EventCallback<bool> IsExpandedChanged { get; set; }

    [Inject] private ITaskService TaskService { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null item, or one that is neither a NavItem nor a NavGroup, renders nothing.
        if (AbstractItem is NavItem navItem)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", navItem.Name);
            builder.AddAttribute(2, "class", "mud-nav-item mud-ripple " + GetNavItemActiveClass(navItem));
            // This click handler runs alongside the anchor's own navigation to Url and only adds
            // side effects such as resetting the task filter.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SideBarNavItemClicked(navItem.Name)));
            builder.AddAttribute(4, CssScope);
            builder.OpenElement(5, "a");
            builder.AddAttribute(6, "href", navItem.Url);
            builder.AddAttribute(7, "rel");
            builder.AddAttribute(8, "class", "mud-nav-link");
            builder.AddAttribute(9, CssScope);
            if (!string.IsNullOrWhiteSpace(navItem.Icon))
            {
                builder.OpenComponent<MudIcon>(10);
                builder.AddComponentParameter(11, "Icon", navItem.Icon);
                builder.AddComponentParameter(12, "Class", "align-self-center");
                builder.CloseComponent();
            }
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "mud-nav-link-text");
            builder.AddAttribute(15, CssScope);
            builder.AddContent(16, navItem.Name);
            builder.CloseElement();
            if (!string.IsNullOrWhiteSpace(navItem.ChipString))
            {
                builder.OpenComponent<OpBadge>(17);
                builder.AddComponentParameter(18, "Class", "align-self-center");
                builder.AddComponentParameter(19, "Text", navItem.ChipString);
                builder.AddComponentParameter(20, "Size", BadgeSize.Xs);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (AbstractItem is NavGroup group)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", IsExpanded ? "is-expanded" : "");
            builder.AddAttribute(23, CssScope);

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "id", group.Name);
            // Clicking anywhere in the header, arrow included, toggles expansion through OnClick.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddAttribute(27, "class", "nav-group");
            builder.AddAttribute(28, CssScope);

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "d-flex");
            builder.AddAttribute(31, CssScope);
            builder.OpenComponent<BrirobexIcon>(32);
            builder.AddComponentParameter(33, "Color", FontColor.White);
            builder.AddComponentParameter(34, "Icon", group.Icon);
            builder.AddComponentParameter(35, "Size", IconSize.Sm);
            builder.AddComponentParameter(36, "Class", "mr-3");
            builder.CloseComponent();
            builder.AddMarkupContent(37, "\r\n                ");
            builder.OpenComponent<BrirobexText>(38);
            builder.AddComponentParameter(39, "Color", FontColor.White);
            builder.AddComponentParameter(40, "Size", FontSize.Sm);
            builder.AddComponentParameter(41, "Weight", FontWeight.SemiBold);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(content => content.AddContent(43, group.Name)));
            builder.CloseComponent();
            if (group.HasAlerts)
            {
                builder.AddMarkupContent(44, "<div class=\"alert-indicator\" b-fpf4w31qno></div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(45, "\r\n            ");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "nav-group-arrow");
            builder.AddAttribute(48, CssScope);
            builder.OpenComponent<BrirobexIcon>(49);
            builder.AddComponentParameter(50, "Color", FontColor.White);
            builder.AddComponentParameter(51, "Icon", "icon-chevron-down");
            builder.AddComponentParameter(52, "Size", IconSize.Sm);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(53, "\r\n        ");

            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "nav-group-items");
            // An explicit height is set only while expanded: three child items give "height:
            // 132px"; when collapsed the style is empty and the stylesheet decides the height.
            builder.AddAttribute(56, "style", IsExpanded ? $"height: {group.Items.Count * NavItemHeight}px" : "");
            builder.AddAttribute(57, CssScope);
            // Each child reuses the same sequence numbers, and with no keys the children are
            // matched by position across renders.
            foreach (var groupNavItem in group.Items)
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "id", groupNavItem.Name);
                builder.AddAttribute(60, "class", "mud-nav-item mud-ripple " + GetNavItemActiveClass(groupNavItem));
                builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SideBarNavItemClicked(groupNavItem.Name)));
                builder.AddAttribute(62, CssScope);
                builder.OpenElement(63, "a");
                builder.AddAttribute(64, "href", groupNavItem.Url);
                builder.AddAttribute(65, "rel");
                builder.AddAttribute(66, "class", "mud-nav-link pl-11");
                builder.AddAttribute(67, CssScope);
                // Group children draw their icon with a white BrirobexIcon, whereas top-level
                // links use MudIcon.
                if (!string.IsNullOrWhiteSpace(groupNavItem.Icon))
                {
                    builder.OpenComponent<BrirobexIcon>(68);
                    builder.AddComponentParameter(69, "Color", FontColor.White);
                    builder.AddComponentParameter(70, "Icon", groupNavItem.Icon);
                    builder.AddComponentParameter(71, "Size", IconSize.Sm);
                    builder.CloseComponent();
                }
                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "class", "mud-nav-link-text");
                builder.AddAttribute(74, CssScope);
                builder.AddContent(75, groupNavItem.Name);
                builder.CloseElement();
                if (!string.IsNullOrWhiteSpace(groupNavItem.ChipString))
                {
                    builder.OpenComponent<OpBadge>(76);
                    builder.AddComponentParameter(77, "Class", "align-self-center");
                    builder.AddComponentParameter(78, "Text", groupNavItem.ChipString);
                    builder.AddComponentParameter(79, "Size", BadgeSize.Xs);
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public void Dispose()
    {
        // Detaches the handler added in OnInitializedAsync so navigation no longer calls into this
        // component after disposal.
        NavigationManager.LocationChanged -= OnLocationChanged;
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        NavigationManager.LocationChanged -= OnLocationChanged;
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    private string CurrentUrlTrimmed()
    {
        // Example: with BaseUri ending in "/app/" and Uri equal to BaseUri plus
        // "Tasks/List?page=2", the query is cut, slicing drops the base except its last slash to
        // leave "/Tasks/List", and trimming and lowering give "tasks/list".
        var queryStringIndex = NavigationManager.Uri.IndexOf('?');
        var currentUrl = queryStringIndex > 0 ? NavigationManager.Uri[..queryStringIndex] : NavigationManager.Uri;
        return currentUrl[(NavigationManager.BaseUri.Length - 1)..].Trim('/').ToLowerInvariant();
    }

    private bool IsNavGroupExpanded()
    {
        // A group opens if any child is active or if the current path starts with one of the
        // group's own prefixes, which covers paths that no child lists.
        return AbstractItem is NavGroup navGroup
            && (navGroup.Items.Any(IsNavItemActive) || navGroup.ActiveForUrls.Any(u => CurrentUrlTrimmed().StartsWith(u.Trim('/').ToLowerInvariant())));
    }

    /// <summary>
    /// Prefix test after normalizing both sides: the entry "/Tasks/" becomes "tasks" and matches
    /// "tasks" and "tasks/list", and also any other path that begins with those letters.
    /// </summary>
    private bool IsNavItemActive(NavItem navItem) => navItem.ActiveForUrls.Any(u => CurrentUrlTrimmed().StartsWith(u.Trim('/').ToLowerInvariant()));

    private string GetNavItemActiveClass(NavItem navItem) => IsNavItemActive(navItem) == false ? string.Empty : "is-active";

    private void OnLocationChanged(object sender, EventArgs e)
    {
        // LocationChanged can fire outside the renderer's context, so the re-render is dispatched
        // through InvokeAsync; it recomputes active classes but not expansion.
        InvokeAsync(StateHasChanged);
    }

    private void OnChanged()
    {
        // Assigned to the item's OnChanged, so the item can trigger a re-render of this component
        // from outside the render cycle.
        InvokeAsync(StateHasChanged);
    }

    private void SideBarNavItemClicked(string itemName)
    {
        // Compares display names with the TasksHeader resource string, so the tasks filter resets
        // only when the clicked item's Name equals that text exactly.
        if (itemName == Resource.TasksHeader)
        {
            TaskService.ResetTasksFilter();
        }
    }

    /// <summary>
    /// Goes through the IsExpanded setter so IsExpandedChanged fires; the re-render follows from
    /// handling the click event.
    /// </summary>
    private void OnClick() => IsExpanded = !IsExpanded;
}
