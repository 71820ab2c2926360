/*
 * Renders a dashboard card listing a company's live visitors and summing check-in and arrival
 * counts for the properties chosen in PropertyFilterIds. OnInitializedAsync starts a repeating
 * 60-second timer that only re-renders, which keeps the relative "last updated" text current. It
 * also subscribes to DashboardService.OnRefresh and runs Refresh, which loads up to MaxVisitors
 * visitors and the per-property counts and then calls FilterVisitors to narrow both lists.
 * OnParametersSet calls FilterVisitors again when the set of filter ids changes. Each visitor
 * card's reminder request goes to SendReminder, which answers with a snackbar message or the
 * not-applicable dialog; Dispose removes the subscription and disposes the timer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Utils;
using System.Collections.Immutable;
using System.Timers;
using Portable.Dtos.Properties;
using Portable.Dtos;
using Timer = System.Timers.Timer;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dashboard;

public class LiveVisitorListWidget : ComponentBase, IDisposable
{
    [Parameter] public long CompanyId { get; set; }

    /// <summary>
    /// An empty list makes FilterVisitors show nothing, and a list with as many entries as
    /// AllProperties is treated as "all selected".
    /// </summary>
    [Parameter] public List<long> PropertyFilterIds { get; set; } = new();

    [Parameter] public List<PropertyNameDto> AllProperties { get; set; } = new();

    /// <summary>
    /// Sorted copy of the last filter ids seen, so reordering alone does not refilter: [3,1]
    /// followed by [1,3] both sort to [1,3] and FilterVisitors is skipped.
    /// </summary>
    private List<long> _propertyFilterIds = new();

    /// <summary>
    /// Unfiltered results of the last Refresh; the filtered lists may be these same instances when
    /// AllSelected holds.
    /// </summary>
    private List<PropertyVisitorDto> _allVisitors = new();
    private List<PropertyVisitorDto> _filteredVisitors = new();
    private List<LiveVisitorCountDto> _allCounts = new();
    private List<LiveVisitorCountDto> _filteredCounts = new();
    /// <summary>
    /// 60000 ms is 60 seconds; its handler only re-renders and never fetches data.
    /// </summary>
    private Timer _updateTimer = new(60000);

    /// <summary>
    /// Passed as the limit to GetCompanyVisitors, so the list holds at most this many visitors
    /// while the counts cover all of them.
    /// </summary>
    private const int MaxVisitors = 10;

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private IDashboardService DashboardService { get; set; }
    [Inject] private ICompanyService CompanyService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog sits outside the card and is two-way bound, so closing it writes false back
        // to _reminderNotApplicableDialogVisible.
        builder.OpenComponent<ReminderNotApplicableDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", _reminderNotApplicableDialogVisible);
        builder.AddComponentParameter(2, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => _reminderNotApplicableDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.OpenComponent<Card>(5);
        builder.AddComponentParameter(6, "HasShadow", false);
        builder.AddComponentParameter(7, "HasBorder", false);
        builder.AddAttribute(8, "CardContent", (RenderFragment)(content =>
        {
            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "d-flex align-center");
            content.AddAttribute(11, "style", "justify-content: space-between");
            content.OpenComponent<BrirobexText>(12);
            content.AddComponentParameter(13, "Size", FontSize.TextLg);
            content.AddComponentParameter(14, "Weight", FontWeight.SemiBold);
            content.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, Resources.Resource.WhosHere)));
            content.CloseComponent();
            content.OpenComponent<BrirobexButton>(18);
            content.AddComponentParameter(19, "ButtonStyle", "font-weight: var(--font-weight-bold)");
            content.AddComponentParameter(20, "IconSize", (ButtonSize?)ButtonSize.Md);
            content.AddComponentParameter(21, "Type", ButtonType.PrimaryLink);
            content.AddComponentParameter(22, "Href", "WhosHere");
            content.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, Resources.Resource.ViewAll)));
            content.CloseComponent();
            content.CloseElement();

            content.OpenComponent<BrirobexText>(26);
            content.AddComponentParameter(27, "Size", FontSize.TextSm);
            content.AddComponentParameter(28, "Weight", FontWeight.Regular);
            content.AddAttribute(29, "ChildContent", (RenderFragment)(text =>
            {
                // The tooltip appears only once IsSet reports _lastUpdated as set; Refresh assigns
                // it after a successful load, so nothing shows before the first one finishes.
                if (_lastUpdated.ToUniversalTime().IsSet())
                {
                    text.OpenComponent<MudTooltip>(30);
                    text.AddComponentParameter(31, "Text", LastUpdatedTooltip());
                    text.AddAttribute(32, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.AddContent(33, Resources.Resource.LastUpdated);
                        tooltip.AddContent(34, " ");
                        tooltip.AddContent(35, LastUpdatedString);
                    }));
                    text.CloseComponent();
                }
            }));
            content.CloseComponent();

            content.OpenComponent<MudDivider>(37);
            content.AddComponentParameter(38, "Class", "my-4");
            content.AddComponentParameter(39, "Style", "background-color: var(--web-gray-200)");
            content.CloseComponent();

            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "d-flex flex-column gap-4 w100");

            content.OpenElement(43, "div");
            content.AddAttribute(44, "class", "d-flex align-center justify-space-between");
            content.OpenElement(45, "div");
            content.AddAttribute(46, "class", "d-flex gap-4 align-center");
            content.OpenComponent<FeatureIcon>(47);
            content.AddComponentParameter(48, "Icon", "icon-log-in-04");
            content.AddComponentParameter(49, "Color", IconColor.Primary);
            content.CloseComponent();
            content.OpenComponent<BrirobexText>(51);
            content.AddComponentParameter(52, "Size", FontSize.TextMd);
            content.AddAttribute(53, "ChildContent", (RenderFragment)(text => text.AddContent(54, Resources.Resource.CheckIns)));
            content.CloseComponent();
            content.CloseElement();
            // While loading, a spinner takes the place of the number so stale or zero totals are
            // not shown.
            if (!_loading)
            {
                content.OpenComponent<BrirobexText>(55);
                content.AddComponentParameter(56, "Size", FontSize.DisplaySm);
                content.AddComponentParameter(57, "Weight", FontWeight.Bold);
                content.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddContent(59, CheckInCount)));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<CssLoadingSpinner>(60);
                content.AddComponentParameter(61, "Size", FontSize.DisplaySm);
                content.CloseComponent();
            }
            content.CloseElement();

            content.OpenElement(63, "div");
            content.AddAttribute(64, "class", "d-flex align-center justify-space-between");
            content.OpenElement(65, "div");
            content.AddAttribute(66, "class", "d-flex gap-4 align-center");
            content.OpenComponent<FeatureIcon>(67);
            content.AddComponentParameter(68, "Icon", "icon-log-in-04");
            content.AddComponentParameter(69, "Color", IconColor.Success);
            content.CloseComponent();
            content.OpenComponent<BrirobexText>(71);
            content.AddComponentParameter(72, "Size", FontSize.TextMd);
            content.AddAttribute(73, "ChildContent", (RenderFragment)(text => text.AddContent(74, Resources.Resource.Arrivals)));
            content.CloseComponent();
            content.CloseElement();
            if (!_loading)
            {
                content.OpenComponent<BrirobexText>(75);
                content.AddComponentParameter(76, "Size", FontSize.DisplaySm);
                content.AddComponentParameter(77, "Weight", FontWeight.Bold);
                content.AddAttribute(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, ArrivalCount)));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<CssLoadingSpinner>(80);
                content.AddComponentParameter(81, "Size", FontSize.DisplaySm);
                content.CloseComponent();
            }
            content.CloseElement();

            content.CloseElement();

            content.OpenComponent<MudDivider>(83);
            content.AddComponentParameter(84, "Class", "my-4");
            content.AddComponentParameter(85, "Style", "background-color: var(--web-gray-200)");
            content.CloseComponent();

            // Cases are checked in order: loading, matching visitors, visitors that exist only
            // outside a partial selection, and finally the plain no-visitors text.
            if (_loading)
            {
                content.OpenElement(97, "div");
                content.AddAttribute(98, "class", "d-flex pa-4 justify-center align-center");
                content.OpenComponent<CssLoadingSpinner>(99);
                content.AddComponentParameter(100, "Size", FontSize.DisplayXs);
                content.CloseComponent();
                content.CloseElement();
            }
            else if (_filteredVisitors.Any())
            {
                content.OpenElement(86, "div");
                content.AddAttribute(87, "class", "d-flex flex-column");
                foreach (PropertyVisitorDto visitor in _filteredVisitors)
                {
                    content.OpenComponent<VisitorCard>(88);
                    content.AddComponentParameter(89, "Visitor", visitor);
                    // Every card gets the same callback; the card supplies its own visitor as the
                    // argument.
                    content.AddComponentParameter(90, "SendCheckInReminder",
                        EventCallback.Factory.Create<PropertyVisitorDto>(this, SendReminder));
                    content.CloseComponent();
                }
                content.CloseElement();
            }
            else if (_allVisitors.Any() && !AllSelected)
            {
                content.OpenComponent<BrirobexText>(91);
                content.AddAttribute(92, "ChildContent", (RenderFragment)(text => text.AddContent(93, Resources.Resource.NoVisitorsForThisProperty)));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<BrirobexText>(94);
                content.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, Resources.Resource.NoVisitors)));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The handler is removed before it is added so that running initialization again does not
        // subscribe it twice.
        _updateTimer.Elapsed -= UpdateTimer_OnElapsed;
        _updateTimer.Elapsed += UpdateTimer_OnElapsed;
        _updateTimer.AutoReset = true;
        _updateTimer.Start();

        DashboardService.OnRefresh -= OnRefresh;
        DashboardService.OnRefresh += OnRefresh;

        await Refresh();
    }

    protected override void OnParametersSet()
    {
        // Order sorts ascending so the SequenceEqual comparison with the stored sorted copy
        // ignores the order the parent passed the ids in.
        List<long> orderPropertyFilterIds = PropertyFilterIds.Order().ToList();
        if (!orderPropertyFilterIds.SequenceEqual(_propertyFilterIds))
        {
            _propertyFilterIds = orderPropertyFilterIds;
            FilterVisitors();
        }
    }

    /// <summary>
    /// Picks one of three results: empty when no property is selected, the full lists when all are
    /// selected, otherwise only entries whose PropertyId is in the filter.
    /// </summary>
    private void FilterVisitors()
    {
        if (PropertyFilterIds == null || !PropertyFilterIds.Any())
        {
            _filteredVisitors = [];
            _filteredCounts = [];
            return;
        }

        if (AllSelected)
        {
            // AllSelected compares counts only, and in that case the filtered lists share the same
            // instances as the full lists.
            _filteredVisitors = _allVisitors;
            _filteredCounts = _allCounts;
            return;
        }

        // A hash set gives constant-time lookups; with filter [1,2], only visitors and counts with
        // PropertyId 1 or 2 are kept.
        ImmutableHashSet<long> propertiesSet = PropertyFilterIds.ToImmutableHashSet();

        _filteredVisitors = _allVisitors.Where(v => propertiesSet.Contains(v.PropertyId)).ToList();
        _filteredCounts = _allCounts.Where(v => propertiesSet.Contains(v.PropertyId)).ToList();
    }
    
    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the render request is routed
    /// through InvokeAsync and its task is not awaited here.
    /// </summary>
    private void UpdateTimer_OnElapsed(object sender, ElapsedEventArgs e)
    {
        InvokeAsync(StateHasChanged).FireForgetSafely();
    }

    /// <summary>
    /// Unsubscribing stops DashboardService from calling back into this component after it has been
    /// removed.
    /// </summary>
    public void Dispose()
    {
        DashboardService.OnRefresh -= OnRefresh;
        _updateTimer.Dispose();
    }

    /// <summary>
    /// The service event can be raised from any context, so Refresh is routed through InvokeAsync;
    /// its task is not awaited.
    /// </summary>
    private void OnRefresh(object sender, EventArgs e)
    {
        InvokeAsync(Refresh);
    }

    private string LastUpdatedTooltip()
    {
        // TimeSpan.Days counts whole days, so an update 23 hours ago shows only the time even if
        // it was yesterday, while one 30 hours ago (Days 1) shows date and time.
        TimeSpan differenceLocal = DateTime.Now - _lastUpdated;
        return differenceLocal.Days is 0
            ? _lastUpdated.ToShortTimeString()
            : $"{_lastUpdated.ToShortDateString()} {_lastUpdated.ToShortTimeString()}";
    }

    /// <summary>
    /// Setting Loading first renders the spinners; the finally block clears them even if a service
    /// call throws, while _lastUpdated changes only on success.
    /// </summary>
    private async Task Refresh()
    {
        Loading = true;
        try
        {

        // A null visitor list becomes empty, so the rendering and filtering code can call Any and
        // Where on it without a null check.
        _allVisitors = await CompanyService.GetCompanyVisitors(CompanyId, MaxVisitors) ?? [];
        IEnumerable<LiveVisitorCountDto> counts = await CompanyService.GetCompanyVisitorsCounts(CompanyId);
        _allCounts = counts.ToList();
        // Filtering runs right after loading so the filtered lists use the new data and not the
        // previous fetch.
        FilterVisitors();

        _lastUpdated = DateTime.Now;
        
        }
        finally
        {
            Loading = false;
        }
        // Loading = false already requests a render; this extra one runs after the data fields
        // have been assigned.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Totals across the filtered per-property rows: counts of 2 for property 1 and 3 for property
    /// 2, filtered to property 1, give 2.
    /// </summary>
    private int CheckInCount => _filteredCounts.Sum(c => c.CheckInCount);
    private int ArrivalCount => _filteredCounts.Sum(c => c.ArrivalCount);

    private bool _loading;

    private bool Loading
    {
        get => _loading;
        set
        {
            // Skipping unchanged values avoids extra renders; each real change requests one
            // through InvokeAsync without awaiting it.
            if (_loading == value) return;

            _loading = value;
            InvokeAsync(StateHasChanged);
        }
    }

    private DateTime _lastUpdated;
    /// <summary>
    /// Recomputed on every render, which is why the timer's periodic re-render keeps this relative
    /// text current.
    /// </summary>
    private string LastUpdatedString => _lastUpdated.ToUniversalTime().TimeStringSinceUtc();

    /// <summary>
    /// True whenever the two counts match; the ids themselves are not compared.
    /// </summary>
    private bool AllSelected => PropertyFilterIds.Count == AllProperties.Count;

    private async Task SendReminder(PropertyVisitorDto visitor)
    {
        // The flag is set on the shared visitor instance before the call and cleared on each
        // return path below.
        visitor.SendingReminder = true;
        SendCheckInReminderResultDto result = await PropertyService.SendCheckinReminder(visitor.PropertyId, visitor.UserId);

        // A null result clears the flag and shows no message.
        if (result == null)
        {
            visitor.SendingReminder = false;
            return;
        }

        if (result.ReminderNotApplicable)
        {
            // Setting the bound flag opens the dialog rendered at the top of BuildRenderTree.
            _reminderNotApplicableDialogVisible = true;
            visitor.SendingReminder = false;
            return;
        }

        if (result.NotificationSent)
        {
            Snackbar.Add(Resources.Resource.Sent, Severity.Success);
        }
        else
        {
            // Only the Minutes component is used below: a wait of 4 min 50 s gives 4, which
            // chooses the format and fills placeholder {1}, while {0} receives the visitor's name.
            TimeSpan waitDuration = result.NextNotificationAllowedAtUtc - DateTime.UtcNow;
            string message = string.Format(waitDuration.Minutes.Pluralisation(Resources.Resource.ReminderCooldownMessageFormatSingular, Resources.Resource.ReminderCooldownMessageFormatPlural),
                // 0,
                visitor.FullName,
                // 1,
                waitDuration.Minutes);

            Snackbar.Add(message, Severity.Error);
        }

        visitor.SendingReminder = false;
    }

    /// <summary>
    /// Bound two-way to ReminderNotApplicableDialog; SendReminder sets it and the dialog's
    /// IsVisibleChanged callback clears it.
    /// </summary>
    private bool _reminderNotApplicableDialogVisible;
}
