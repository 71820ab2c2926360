/*
 * Renders one property's visitors as a searchable, sortable, paged table with an induction switch
 * on each row. OnInitializedAsync loads the list for PropertyId into _users and then subscribes to
 * the service's induction and verification events. Those handlers change the matching row object
 * in place, and DisposeAsync removes them again. The search text lives in _searchString, which
 * FilterFunc and the no-match message both read. Turning a switch on calls the service at once.
 * Turning it off stores a deferred call in _revertFunc and opens the revert dialog, and a row
 * click passes the visitor id to ShowVisitorDetails.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Events;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Documents;
using Serilog;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Visitors;

public class VisitorsPageContent : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Rows shown by the table. RefreshData replaces the whole list, and the event handlers and
    /// Induct change its items in place.
    /// </summary>
    private List<VisitorOverviewDto> _users = new();
    /// <summary>
    /// Starts true so the table shows its loading state until RefreshData has stored the first
    /// result.
    /// </summary>
    private bool _isLoading = true;
    private int _pageSize = 20;
    /// <summary>
    /// Stays null until a switch is first turned off. InductSwitchTapped then sets it to an Induct
    /// call with toInduct false, and it is handed to RevertDialog on the next render.
    /// </summary>
    private Func<Task>? _revertFunc;
    /// <summary>
    /// Set true by InductSwitchTapped and set back by the dialog through the IsVisibleChanged
    /// callback built at the top of BuildRenderTree.
    /// </summary>
    private bool _revertDialogVisible;
    
    [Inject]
    private IBrowserViewportService BreakpointService { get; set; } = null!;
    
    [Inject]
    private IVisitorService VisitorService { get; set; } = null!;
    
    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public Action<long> ShowVisitorDetails { get; set; } = null!;
    
    
    /// <summary>
    /// Removes both handlers added in OnInitializedAsync, so the service's event delegates no
    /// longer reference this component once it is disposed.
    /// </summary>
    public ValueTask DisposeAsync()
    {
        VisitorService.InductionUpdated -= OnInductionUpdated;
        VisitorService.VerificationUpdated -= OnVerificationUpdated;
        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Sequence numbers are fixed per call site and let the renderer diff frames between renders.
    /// Each nested RenderFragment gets its own builder, which is why the numbers restart at 0
    /// inside every lambda.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The revert dialog is emitted on every render, and only the IsVisible value decides
        // whether it shows.
        builder.OpenComponent<RevertDialog>(0);
        builder.AddComponentParameter(1, "RevertFunc", _revertFunc);
        builder.AddComponentParameter(2, "DialogHeader", Resource.RemoveInduction);
        builder.AddComponentParameter(3, "DialogMessage", Resource.DoYouWantToRemoveTheInductionFromThisVisitor);
        builder.AddComponentParameter(4, "IsVisible", _revertDialogVisible);
        builder.AddComponentParameter(5, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => _revertDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "px-sm-8 pt-8 h100 gap-4 d-flex flex-column px-4");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "d-flex flex-wrap align-center justify-space-between w100 gap-4");

        builder.OpenComponent<BrirobexText>(10);
        builder.AddComponentParameter(11, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(12, "Size", FontSize.DisplayXs);
        builder.AddComponentParameter(13, "ChildContent",
            (RenderFragment)(title => title.AddContent(0, Resource.VisitorsPageTitle)));
        builder.CloseComponent();

        // The search box is bound two-way by hand through Value and ValueChanged. Because the
        // callback is created with this as receiver, each debounced change re-renders this
        // component and the table's FilterFunc is run against the new text.
        builder.OpenComponent<MudTextField<string>>(14);
        builder.AddComponentParameter(15, "Style", "max-width: 300px; align-self: end");
        builder.AddComponentParameter(16, "Placeholder", Resource.Search);
        builder.AddComponentParameter(17, "Adornment", Adornment.Start);
        builder.AddComponentParameter(18, "Variant", Variant.Outlined);
        builder.AddComponentParameter(19, "DebounceInterval", (double)TextFieldConstants.RegularDebounceInterval);
        builder.AddComponentParameter(20, "AdornmentIcon", "icon-search-sm");
        builder.AddComponentParameter(21, "Margin", Margin.Dense);
        builder.AddComponentParameter(22, "IconSize", Size.Small);
        builder.AddComponentParameter(23, "Clearable", true);
        builder.AddComponentParameter(24, "Value", _searchString);
        builder.AddComponentParameter(25, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => _searchString = value));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "table-container");

        builder.OpenComponent<StandardTable<VisitorOverviewDto>>(28);
        // The same list instance is passed on every render, so row objects changed in place show
        // their new values the next time the component renders.
        builder.AddComponentParameter(29, "Items", _users);
        builder.AddComponentParameter(30, "PageSize", _pageSize);
        // The table calls this delegate per item. FilterEmptyStateContent is used when the filter
        // removes every row, and DataEmptyStateContent is used when _users itself has no rows.
        builder.AddComponentParameter(31, "FilterFunc", new Func<VisitorOverviewDto, bool>(FilterFunc));
        builder.AddComponentParameter(32, "Loading", _isLoading);
        builder.AddComponentParameter(33, "OnRowClick",
            EventCallback.Factory.Create<TableRowClickEventArgs<VisitorOverviewDto>>(this, RowClickEvent));

        builder.AddComponentParameter(34, "FilterEmptyStateContent", (RenderFragment)(emptyState =>
        {
            emptyState.OpenComponent<TableEmptyState>(0);
            emptyState.AddComponentParameter(1, "Heading",
                string.Format(Resource.NoFound, Resource.VisitorsPageTitle.ToTitleCase()));
            emptyState.AddComponentParameter(2, "Message", (RenderFragment)(message =>
            {
                message.OpenElement(0, "div");
                message.AddAttribute(1, "class", "mb-1");
                message.OpenComponent<BrirobexText>(2);
                message.AddComponentParameter(3, "Size", FontSize.TextMd);
                message.AddComponentParameter(4, "Weight", FontWeight.Regular);
                message.AddComponentParameter(5, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, string.Format(Resource.SearchNotMatchResults, _searchString,
                        Resource.VisitorsPageTitle.ToLower()))));
                message.CloseComponent();
                message.CloseElement();
            }));
            emptyState.AddComponentParameter(3, "Icon", (RenderFragment)(icon =>
            {
                icon.OpenComponent<IconCircle>(0);
                icon.AddComponentParameter(1, "Icon", "icon-search-sm");
                icon.AddComponentParameter(2, "Size", 104);
                icon.CloseComponent();
            }));
            emptyState.AddComponentParameter(4, "Controls", (RenderFragment)(controls =>
            {
                controls.OpenComponent<BrirobexButton>(0);
                controls.AddComponentParameter(1, "Type", ButtonType.Secondary);
                // Clearing sets _searchString to null, which FilterFunc treats as matching
                // everyone, so all rows return after the callback's re-render.
                controls.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
                controls.AddComponentParameter(3, "Size", ButtonSize.Md);
                controls.AddComponentParameter(4, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.ClearSearch)));
                controls.CloseComponent();
            }));
            emptyState.CloseComponent();
        }));

        builder.AddComponentParameter(35, "DataEmptyStateContent", (RenderFragment)(emptyState =>
        {
            emptyState.OpenComponent<TableEmptyState>(0);
            emptyState.AddComponentParameter(1, "Heading",
                string.Format(Resource.YourPropertyDoesntHaveAny, Resource.VisitorsPageTitle.ToTitleCase()));
            emptyState.AddComponentParameter(2, "Icon", (RenderFragment)(icon =>
            {
                icon.OpenComponent<IconCircle>(0);
                icon.AddComponentParameter(1, "Icon", "icon-file-04");
                icon.AddComponentParameter(2, "Size", 104);
                icon.CloseComponent();
            }));
            emptyState.CloseComponent();
        }));

        builder.AddComponentParameter(36, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(0);
            header.AddComponentParameter(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<VisitorOverviewDto>>(0);
                cell.AddComponentParameter(1, "SortBy", new Func<VisitorOverviewDto, object>(x => x.Name));
                cell.AddComponentParameter(2, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.VisitorsTabNameHeader)));
                cell.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(2);
            header.AddComponentParameter(3, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<VisitorOverviewDto>>(0);
                // This column starts sorted descending by the last visit value. With dates, the
                // most recent visit comes first.
                cell.AddComponentParameter(1, "SortBy", new Func<VisitorOverviewDto, object>(x => x.LastVisitDateUtc));
                cell.AddComponentParameter(2, "InitialDirection", SortDirection.Descending);
                cell.AddComponentParameter(3, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.VisitorsTabLastVisitedHeader)));
                cell.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(4);
            header.AddComponentParameter(5, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<VisitorOverviewDto>>(0);
                cell.AddComponentParameter(1, "SortBy", new Func<VisitorOverviewDto, object>(x => x.TotalSharedDocumentsCount));
                cell.AddComponentParameter(2, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.VisitorsTabDocumentsHeader)));
                cell.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(6);
            header.AddComponentParameter(7, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<VisitorOverviewDto>>(0);
                cell.AddComponentParameter(1, "SortBy", new Func<VisitorOverviewDto, object>(x => x.CompanyName));
                cell.AddComponentParameter(2, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.VisitorsTabCompanyHeader)));
                cell.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(8);
            header.AddComponentParameter(9, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<VisitorOverviewDto>>(0);
                cell.AddComponentParameter(1, "SortBy", new Func<VisitorOverviewDto, object>(x => x.IsInducted));
                cell.AddComponentParameter(2, "ChildContent",
                    (RenderFragment)(text => text.AddContent(0, Resource.VisitorsTabInductedHeader)));
                cell.CloseComponent();
            }));
            header.CloseComponent();
        }));

        // The row template is a function of the row's visitor. Each cell lambda captures that
        // visitor, so the switch callback below acts on that row's object.
        builder.AddComponentParameter(37, "RowTemplate", (RenderFragment<VisitorOverviewDto>)(context => row =>
        {
            row.OpenComponent<MudTd>(0);
            row.AddComponentParameter(1, "DataLabel", Resource.VisitorsTabNameHeader);
            row.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, context.Name)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(3);
            row.AddComponentParameter(4, "DataLabel", Resource.VisitorsTabLastVisitedHeader);
            row.AddComponentParameter(5, "ChildContent",
                (RenderFragment)(cell => cell.AddContent(0, context.LastVisitDateUtc.UtcToLocalDateString())));
            row.CloseComponent();

            row.OpenComponent<MudTd>(6);
            row.AddComponentParameter(7, "DataLabel", Resource.VisitorsTabDocumentsHeader);
            row.AddComponentParameter(8, "ChildContent",
                (RenderFragment)(cell => cell.AddContent(0, GetDocumentString(context))));
            row.CloseComponent();

            row.OpenComponent<MudTd>(9);
            row.AddComponentParameter(10, "DataLabel", Resource.VisitorsTabCompanyHeader);
            row.AddComponentParameter(11, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, context.CompanyName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(12);
            row.AddComponentParameter(13, "DataLabel", Resource.VisitorsTabInductedHeader);
            row.AddComponentParameter(14, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudSwitch<bool>>(0);
                // The switch has no two-way binding, and its Value is always the row's IsInducted.
                // Turning it off therefore leaves it showing on until Induct(visitor, false) has
                // finished.
                cell.AddComponentParameter(1, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, async b => await InductSwitchTapped(context, b)));
                cell.AddComponentParameter(2, "Value", context.IsInducted);
                cell.AddComponentParameter(3, "Color", Color.Primary);
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The handlers are attached only after the first load has been awaited, so events raised while
    /// loading are not seen. Removing each handler before adding it keeps at most one subscription
    /// per handler from this instance.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        await RefreshData();

        VisitorService.InductionUpdated -= OnInductionUpdated;
        VisitorService.InductionUpdated += OnInductionUpdated;
                
        VisitorService.VerificationUpdated -= OnVerificationUpdated;
        VisitorService.VerificationUpdated += OnVerificationUpdated;           
    }

    /// <summary>
    /// Finds the row by VisitingUserId and marks it inducted unless the event is a revert. For
    /// example, Revert true sets IsInducted to false. An id that is not in _users is logged and
    /// ignored.
    /// </summary>
    private void OnInductionUpdated(object? sender, InductionUpdatedEventArgs inductionUpdatedEventArgs)
    {
        var visitor = _users.FirstOrDefault(u => u.VisitingUserId == inductionUpdatedEventArgs.VisitingUserId);
        
        if (visitor == null)
        {
            Log.Error("Updated Induction for user not in list");
            return;
        }

        visitor.IsInducted = !inductionUpdatedEventArgs.Revert;
    }
    
    /// <summary>
    /// Each event moves the row's verified count by exactly one: down on a revert, up otherwise.
    /// This changes the number that GetDocumentString shows, for example "4 (1 verified)" becomes
    /// "4 (2 verified)".
    /// </summary>
    private void OnVerificationUpdated(object? sender, VerificationUpdatedEventArgs verificationUpdatedEventArgs)
    {
        var visitor = _users.FirstOrDefault(u => u.VisitingUserId == verificationUpdatedEventArgs.VisitingUserId);
        
        if (visitor == null)
        {
            Log.Error("Updated Verification for user not in list");
            return;
        }

        if (verificationUpdatedEventArgs.Revert)
        {
            visitor.VerifiedSharedDocumentsCount--;
        }
        else
        {
            visitor.VerifiedSharedDocumentsCount++;
        }
    }

    /// <summary>
    /// Load the visitor overview data.
    /// </summary>
    /// <returns>An awaitable <see cref="Task" /> object.</returns>
    private async Task RefreshData()
    {
        // The loaded list replaces _users as a whole. Any row objects captured earlier by
        // _revertFunc are then no longer the ones the table shows.
        _users = await VisitorService.VisitorOverview(PropertyId);
        _isLoading = false;
    }

    /// <summary>
    /// Null or whitespace means no filter. It is written by the search box's ValueChanged callback
    /// and by ClearSearch.
    /// </summary>
    private string? _searchString;

    /// <summary>
    /// Check whether a visitor passes the search filter.
    /// </summary>
    /// <param name="user">The visitor to check.</param>
    /// <returns><see langword="true" /> if the visitor passes the search filter; otherwise, <see langword="false" />.</returns>
    private bool FilterFunc(VisitorOverviewDto user)
    {
        // Only the search text is lowered here. Each field below is lowered separately before
        // MatchesFilter, so matching does not depend on case on either side.
        var search = _searchString?.ToLowerInvariant();
        
        return string.IsNullOrWhiteSpace(search) 
               || user.Name.ToLowerInvariant().MatchesFilter(search)
               || user.LastVisitDateUtc.UtcToLocalDateString().ToLowerInvariant().MatchesFilter(search)
               || GetDocumentString(user).ToLowerInvariant().MatchesFilter(search) 
               || user.CompanyName.ToLowerInvariant().MatchesFilter(search);
    }
    
    /// <summary>
    /// Gives the document column's display text. A total of 0 gives "0" with no verified part,
    /// while total 5 and verified 2 give "5 (2 verified)". The same text is used for the cell and
    /// for filtering.
    /// </summary>
    private string GetDocumentString(VisitorOverviewDto user)
    {
        return user.TotalSharedDocumentsCount == 0 
            ? "0"
             : $"{user.TotalSharedDocumentsCount} ({user.VerifiedSharedDocumentsCount} verified)";
    }

    /// <summary>
    /// Turning the switch on inducts right away. Turning it off only prepares the revert: the
    /// visitor is captured in a closure stored in _revertFunc and the dialog is made visible, so no
    /// service call happens here.
    /// </summary>
    private async Task InductSwitchTapped(VisitorOverviewDto visitor, bool toInduct)
    {
        if (toInduct)
            await Induct(visitor, true);
        else
        {
            _revertFunc = async () => { await Induct(visitor, false); };
            _revertDialogVisible = true;
        }
    }

    private async Task Induct(VisitorOverviewDto visitor, bool toInduct)
    {
        var inductVisitor = new InductVisitorDto()
        {
            VisitingUserId = visitor.VisitingUserId, 
            Revert = !toInduct
        };
        await VisitorService.VisitorInduction(PropertyId, inductVisitor);
        visitor.IsInducted = toInduct;
    }
    
    /// <summary>
    /// Passes the given id straight to the parent's ShowVisitorDetails callback.
    /// </summary>
    private void NameCellClickEvent(long userId)
    {
        ShowVisitorDetails.Invoke(userId);
    }
    
    /// <summary>
    /// Forwards the clicked row's VisitingUserId to the parent through ShowVisitorDetails.
    /// </summary>
    private void RowClickEvent(TableRowClickEventArgs<VisitorOverviewDto> tableRowClickEventArgs)
    {
        ShowVisitorDetails.Invoke(tableRowClickEventArgs.Item.VisitingUserId);
    } 
    
    /// <summary>
    /// Called from the Clear Search button in the filter empty state, which is only shown when the
    /// current search has no matches.
    /// </summary>
    private void ClearSearch()
    {
        _searchString = null;
    }
}
