/*
 * Shows a company's risks as a server-paged table, with a status filter row that carries counts, a
 * filter panel, and header buttons for viewing dismissed risks and adding a risk. Initialization
 * loads the properties the user can manage and the logged-in user. If the route company is not the
 * user's active company, it warns and sends them home. Each parameter set rebuilds the filter,
 * initial page, page size and sort from the query string. The table pulls pages through
 * LoadPageData, which records the paging and sort, fetches a batch and pushes status counts to the
 * filter row. Filter and status changes replace the filter and ask the table to reload, while add
 * and edit first rewrite the current history entry with the full filter state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using BriroBex.Portable.Common.Interfaces;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using Portable.Dtos.User;
using static Brirobex.WebBlazor.Components.Constants.PageUrls;

namespace Brirobex.WebBlazor.Client.Pages.Risks
{
    [Route("/companies/{CompanyId:long}/risks")]
    public class RisksPage : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IUserService UserService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IRisksService RisksService { get; set; }

        /// <summary>
        /// These defaults are overwritten in OnParametersSetAsync from the query string, so they
        /// only matter before the first parameter set.
        /// </summary>
        private int _initialPageSize = 20;
        private RisksSortColumn _initialSortColumn = RisksSortColumn.RiskId;
        private SortDirection _initialSortDirection = SortDirection.Ascending;

        /// <summary>
        /// Stays null until OnParametersSetAsync runs, and the filter row, filter panel and table
        /// are not rendered while it is null.
        /// </summary>
        private RisksFilterModel _filter;
        private List<PropertyNameAndConnectionModel> _propertyNameAndConnectionModels;
        /// <summary>
        /// Filled by reference capture when the table renders, and used by the filter handlers to
        /// make the table fetch again.
        /// </summary>
        private RisksTable _risksTableRef;
        private Dictionary<RiskDisplayStatusEnum, int> _risksCountByStatus;
        private bool _loading;
        /// <summary>
        /// Zero-based page index derived from the skip and take query values, or null when no skip
        /// was given.
        /// </summary>
        private int? _initialPage = null;
        /// <summary>
        /// The last skip, take, sort column and sort direction the table requested; they stay null
        /// until the first LoadPageData call and are written back into the URL by AddRisk and
        /// EditRisk.
        /// </summary>
        private int? _skip;
        private int? _take;
        private RisksSortColumn? _currentSortColumn;
        private SortDirection? _currentSortDirection;
        /// <summary>
        /// Captured when the status row renders; LoadPageData pushes fresh counts into it after
        /// every fetch.
        /// </summary>
        private StatusFilterCardRow<RiskDisplayStatusEnum> _statusFilterCardRow;
        private bool _userHasPropertiesToManageRisksOn;
        private UserInfoDto _user;
        /// <summary>
        /// Incremented once per fetch so that a response can detect that a newer fetch started
        /// while it was awaiting the service.
        /// </summary>
        private int _loadDataCount = 0;
        /// <summary>
        /// The most recent batch whose fetch was still the newest when it returned, reused for
        /// responses that arrive out of date.
        /// </summary>
        private PaginatedRiskSummaryListDto _lastBatch = null;

        [Parameter]
        public long CompanyId { get; set; }

        /// <summary>
        /// Q-parameter passed in via query string or url
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public string Filter { get; set; }

        /// <summary>
        /// Q-parameter passed in via query string or url
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Q-parameter passed in via query string or url
        /// </summary>
        [Parameter, SupplyParameterFromQuery]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Q-parameter passed in via query string or url
        /// </summary>
        [Parameter, SupplyParameterFromQuery(Name = "skip")]
        public int? InitialSkip { get; set; }

        /// <summary>
        /// Q-parameter passed in via query string or url
        /// </summary>
        [Parameter, SupplyParameterFromQuery(Name = "take")]
        public int? InitialTake { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can match elements between
        /// renders, and the conditional blocks keep their own numbers; new calls need unique
        /// constants, not renumbering by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.Risks);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "risks-page");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "risks-page-container");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "risks-page-header");

            builder.OpenComponent<BrirobexText>(8);
            builder.AddComponentParameter(9, "Size", FontSize.XLarge);
            builder.AddComponentParameter(10, "Weight", FontWeight.Bold);
            builder.AddComponentParameter(11, "Color", (FontColor?)FontColor.Grey900);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content => content.AddContent(13, Resource.Risks)));
            builder.CloseComponent();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "risks-page-header-buttons");
            // The dismissed and add buttons appear only when the user can manage risks on at least
            // one property.
            if (_userHasPropertiesToManageRisksOn)
            {
                builder.OpenComponent<BrirobexButton>(16);
                builder.AddComponentParameter(17, "Type", ButtonType.Outlined);
                builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavigationManager.NavigateTo(PageUrls.Companies.DismissedRisks(CompanyId), false)));
                builder.AddComponentParameter(19, "Size", ButtonSize.Large);
                builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(21, Resource.ViewDismissed)));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexButton>(22);
                builder.AddComponentParameter(23, "Type", ButtonType.Primary);
                builder.AddComponentParameter(24, "Size", ButtonSize.Medium);
                builder.AddComponentParameter(25, "IconSize", (ButtonSize?)ButtonSize.Medium);
                builder.AddComponentParameter(26, "StartIcon", "icon-plus");
                builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRisk));
                builder.AddAttribute(28, "ChildContent", (RenderFragment)(content => content.AddContent(29, Resource.Add)));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Both checks are needed because initialization clears _loading before
            // OnParametersSetAsync creates the filter; after the company-mismatch redirect
            // _loading stays true, so the table never loads data.
            if (!_loading && _filter != null)
            {
                builder.OpenComponent<StatusFilterCardRow<RiskDisplayStatusEnum>>(30);
                builder.AddComponentParameter(31, "CountByStatus", _risksCountByStatus);
                builder.AddComponentParameter(32, "SelectedStatuses", _filter.Statuses);
                builder.AddComponentParameter(33, "SelectedStatusesChanged",
                    EventCallback.Factory.Create<List<RiskDisplayStatusEnum>>(this, OnRiskStatusesChanged));
                builder.AddComponentParameter(34, "GetBadgeColor",
                    (Func<RiskDisplayStatusEnum, BadgeColor>)RiskDisplayStatusExtensions.GetBadgeColor);
                builder.AddComponentReferenceCapture(35,
                    value => _statusFilterCardRow = (StatusFilterCardRow<RiskDisplayStatusEnum>)value);
                builder.CloseComponent();

                builder.OpenComponent<RiskTableFilter>(36);
                builder.AddComponentParameter(37, "Filter", _filter);
                builder.AddComponentParameter(38, "FilterChanged",
                    EventCallback.Factory.Create<RisksFilterModel>(this, OnFilterChanged));
                builder.AddComponentParameter(39, "PropertyNameAndConnectionModels", _propertyNameAndConnectionModels);
                builder.CloseComponent();

                builder.OpenComponent<RisksTable>(40);
                builder.AddComponentParameter(41, "CompanyId", CompanyId);
                // The table calls LoadPageData for every page, sort or reload, so all server
                // fetches for the grid go through that method.
                builder.AddComponentParameter(42, "GetServerData",
                    new StandardTable<RiskSummaryModel>.GetBatch(LoadPageData));
                builder.AddComponentParameter(43, "InitialPage", _initialPage);
                builder.AddComponentParameter(44, "InitialPageSize", _initialPageSize);
                builder.AddComponentParameter(45, "InitialSortColumn", _initialSortColumn);
                builder.AddComponentParameter(46, "InitialSortDirection", _initialSortDirection);
                builder.AddComponentParameter(47, "EditRisk", EventCallback.Factory.Create<long>(this, EditRisk));
                // Tells the table whether the filter currently narrows results on the server,
                // which is read from the filter model's own state.
                builder.AddComponentParameter(48, "IsServerSideFilterActive", _filter.IsActive);
                builder.AddComponentParameter(49, "UserHasPropertiesToManageRisksOn", _userHasPropertiesToManageRisksOn);
                builder.AddComponentParameter(50, "User", _user);
                builder.AddComponentReferenceCapture(51, value => _risksTableRef = (RisksTable)value);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs on every parameter change, including query-string changes on this same route, and
        /// builds a fresh filter each time, so filter state lives in the URL rather than surviving
        /// across navigations.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // Sort and list filters are read from the URL directly instead of being bound
            // parameters; null results fall back to the defaults below.
            NavigationManager.TryGetQueryParamValue("sortColumn", out RisksSortColumn? sortColumn);
            NavigationManager.TryGetQueryParamValue("sortDirection", out SortDirection? sortDirection);
            NavigationManager.TryGetQueryParamValueList("severityRatings", out IEnumerable<RiskSeverity> severityRatings);
            NavigationManager.TryGetQueryParamValueList("statuses", out IEnumerable<RiskDisplayStatusEnum> statuses);
            NavigationManager.TryGetQueryParamValueList("propertyIds", out IEnumerable<long> propertyIds);

            // Page index is skip divided by page size using integer division, so skip=45 with
            // take=20 gives page 2, and skip=40 with no take gives 40 / 20 = page 2.
            _initialPageSize = InitialTake ?? 20;
            _initialPage = InitialSkip != null ? InitialSkip / _initialPageSize : null;
            _initialSortColumn = sortColumn ?? RisksSortColumn.RiskId;
            _initialSortDirection = sortDirection ?? SortDirection.Ascending;

            // Missing list filters become empty lists rather than null, so later code can add to
            // them or serialize them without null checks.
            _filter = new()
            {
                SearchText = Filter,
                DateRange = new DateRange(StartDate, EndDate),
                SeverityRatings = severityRatings?.ToList() ?? new(),
                Statuses = statuses?.ToList() ?? new(),
                PropertyIds = propertyIds?.ToList() ?? new()
            };
        }

        /// <summary>
        /// Base initialization and the first render run before the property and user fetches, so
        /// the header shows while data is loading.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Setting _loading and re-rendering keeps the filter and table hidden until the user's
            // company has been checked.
            _loading = true;
            await InvokeAsync(StateHasChanged);
            var propertyNameAndConnectionList = await RisksService.GetAllPropertiesUserCanManage(CompanyId);
            _propertyNameAndConnectionModels = propertyNameAndConnectionList
                .PropertyNamesAndConnections
                .Select(c => c.ToModel())
                .ToList();
            // An empty property list hides the header buttons, and the same flag is passed to the
            // table.
            _userHasPropertiesToManageRisksOn = _propertyNameAndConnectionModels.Count > 0;

            _user = await UserService.GetLoggedInUserAsync(false);

            // A mismatch warns, leaves the page and returns early, leaving _loading true so
            // nothing below the header is rendered.
            if (_user.ActiveCompanyId != CompanyId)
            {
                Snackbar.Add(Resource.ThisCompanyIsNotYourCurrentlySelectedCompany, Severity.Warning);
                NavigationManager.NavigateToHome();
                return;
            }

            _loading = false;
        }

        /// <summary>
        /// Records the requested paging and sort so AddRisk and EditRisk can rebuild the URL. It
        /// then converts the filter into a request, fetches a batch and refreshes the status counts
        /// before handing the table its model.
        /// </summary>
        private async Task<IBatch<RiskSummaryModel>> LoadPageData(int skip, int take, SortDirection sortDirection, string sortLabel)
        {
            _skip = skip;
            _take = take;
            _currentSortDirection = sortDirection;
            // The sort label comes from the table and must match a RisksSortColumn name exactly,
            // otherwise Enum.Parse throws. With no column sorted the table gives no label: the default column.
            var sortColumn = Enum.Parse<RisksSortColumn>(sortLabel ?? nameof(RisksSortColumn.RiskId));
            _currentSortColumn = sortColumn;
            // The service takes a descending flag rather than a direction, so any direction other
            // than Descending is sent as ascending.
            var sortDescending = sortDirection == SortDirection.Descending;

            var request = _filter
                .ToDto(sortColumn, sortDescending, skip, take);

            // Each call takes a ticket number. If fetch A gets 1 and fetch B gets 2 before A
            // returns, then A sees 1 != 2 and gives back the stored newest batch instead of its
            // own result.
            _loadDataCount++;
            var localLoadDataCount = _loadDataCount;
            var batch = await RisksService.GetPaginatedRiskSummary(CompanyId, request);
            if (localLoadDataCount != _loadDataCount)
            {
                // Another load has happened while we were loading this one, so discard this one
                // This won't really prevent the unnecessary load, but at least it will prevent 
                // inconsistent data in the UI.
                // If no batch has been stored yet, this one is kept until the newer load arrives.
                batch = _lastBatch ?? batch;
            }
            else
            {
                // This is the latest load so store it in case we need to re-use it next time
                _lastBatch = batch;
            }

            // Counts come from whichever batch is kept, so the status cards stay consistent with
            // the rows the table shows.
            _risksCountByStatus = GetRiskCountPerDisplayStatus(batch.RiskCountPerStatusDto);
            // The status row is updated directly because its counts parameter was bound at render
            // time and would otherwise stay stale until the next render.
            await _statusFilterCardRow.SetCountByStatus(_risksCountByStatus);
            
            return batch.ToModel();
        }

        /// <summary>
        /// The status list is swapped into the filter before the reload, because the reload
        /// re-enters LoadPageData, which reads _filter.
        /// </summary>
        private async Task OnRiskStatusesChanged(List<RiskDisplayStatusEnum> statuses)
        {
            _filter.Statuses = statuses;

            await _risksTableRef.ReloadTableData();
        }

        /// <summary>
        /// The whole filter object is replaced, which discards any status selection that the new
        /// filter does not carry.
        /// </summary>
        private async Task OnFilterChanged(RisksFilterModel filter)
        {
            _filter = filter;

            await _risksTableRef.ReloadTableData();
        }

        /// <summary>
        /// Builds a URL that carries the filter, sort and paging, replaces the current history
        /// entry with it, then pushes the add page with that URL as its return target.
        /// </summary>
        private void AddRisk()
        {
            var currentUrl = PageUrls.Companies.Risks(CompanyId,
                _filter.SearchText,
                _filter.DateRange.Start,
                _filter.DateRange.End,
                _filter.SeverityRatings,
                _filter.Statuses,
                _filter.PropertyIds,
                _currentSortColumn,
                _currentSortDirection,
                _skip,
                _take);
            
            //Replace the previous page with this url, so that when using the
            //back button the user is on a page with their filters in tact
            NavigationManager.NavigateTo(currentUrl, new NavigationOptions{ReplaceHistoryEntry = true});
            //Go to the add risk page
            NavigationManager.NavigateTo(PageUrls.Companies.AddRisk(CompanyId, currentUrl), false);
        }

        /// <summary>
        /// Same URL rebuild as AddRisk, but it opens the edit page for the chosen risk.
        /// </summary>
        private void EditRisk(long riskId)
        {
            var currentUrl = PageUrls.Companies.Risks(CompanyId,
                _filter.SearchText,
                _filter.DateRange.Start,
                _filter.DateRange.End,
                _filter.SeverityRatings,
                _filter.Statuses,
                _filter.PropertyIds,
                _currentSortColumn,
                _currentSortDirection,
                _skip,
                _take);

            //Replace the previous page with this url, so that when using the
            //back button the user is on a page with their filters in tact
            NavigationManager.NavigateTo(currentUrl, new NavigationOptions { ReplaceHistoryEntry = true});
            // Passing currentUrl lets the edit page return to this list with the same filters,
            // sort and page.
            NavigationManager.NavigateTo(PageUrls.Companies.EditRisk(CompanyId, riskId, currentUrl), false);
        }

        /// <summary>
        /// Does not contain an entry for "Dismissed" as this is obtained a different way
        /// </summary>
        private static Dictionary<RiskDisplayStatusEnum, int> GetRiskCountPerDisplayStatus(
            RiskCountPerStatusDto riskCountPerStatusDto)
        {
            // All uses the DTO's total record count rather than a sum of the other entries, and
            // ProgressionPaused is read from the PauseProgression mitigation state.
            return new()
            {
                {RiskDisplayStatusEnum.All, riskCountPerStatusDto.RiskRecordsCount},
                {RiskDisplayStatusEnum.New, riskCountPerStatusDto.RiskCountPerMitigationState[
                    RiskMitigationState.New]},
                {RiskDisplayStatusEnum.Completed, riskCountPerStatusDto.RiskCountPerMitigationState[
                    RiskMitigationState.Completed]},
                {RiskDisplayStatusEnum.InProgress, riskCountPerStatusDto.RiskCountPerMitigationState[
                    RiskMitigationState.InProgress]},
                {RiskDisplayStatusEnum.ProgressionPaused, riskCountPerStatusDto.RiskCountPerMitigationState[
                    RiskMitigationState.PauseProgression]}
            };
        }
    }
}
