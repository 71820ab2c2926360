/*
 * Shows a company's current visitors in a searchable, sortable, paged table, and lets an admin
 * send a check-in reminder to visitors who have arrived, with the whole page built from
 * RenderTreeBuilder calls. OnInitializedAsync loads the logged-in user, sends users with no active
 * company or no admin rights home, and otherwise calls Refresh, which fetches the visitor list
 * into _allVisitors. BuildRenderTree hands that list, the Filter predicate and the header, row and
 * empty-state fragments to StandardTable. The search box writes _searchText, which Filter reads on
 * each render. A row's reminder button calls SendReminder, which reports the outcome through a
 * snackbar or the reminder-not-applicable dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MudBlazor;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Extensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using Brirobex.WebShared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Portable.Dtos;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages;

[Route("/WhosHere")]
public class WhosHerePage : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private ICompanyService CompanyService { get; set; }
    
    /// <summary>
    /// Starts as an empty list so the table has items before the first fetch. Refresh replaces the
    /// reference as a whole and never edits the list in place.
    /// </summary>
    private List<PropertyVisitorDto> _allVisitors = new();
    private UserInfoDto _user;
    /// <summary>
    /// Stays true until the first Refresh in OnInitializedAsync completes, so the table shows its
    /// loading state. On the redirect paths it is never cleared.
    /// </summary>
    private bool _isLoading = true;
    /// <summary>
    /// Kept in sync with the dialog in both directions. SendReminder sets it true, and the dialog's
    /// IsVisibleChanged callback writes it back when the dialog closes.
    /// </summary>
    private bool _reminderNotApplicableDialogVisible;
    /// <summary>
    /// Starts true so the Refresh button stays disabled until the first load finishes. Refresh sets
    /// it on entry and clears it when the fetch returns.
    /// </summary>
    private bool _refreshing = true;
    private const int PageSize = 20;
    /// <summary>
    /// Null or whitespace means no filtering. Filter then accepts every non-null visitor.
    /// </summary>
    private string _searchText;

    /// <summary>
    /// Added as a valueless attribute to each element this page opens, so the page's scoped style
    /// rules match them. It must stay equal to the scope identifier those selectors use.
    /// </summary>
    private const string CssScope = "b-uhqx4a9ecm";
    /// <summary>
    /// Shared by every column except the first. The 90px minimum keeps narrow columns from
    /// collapsing.
    /// </summary>
    private const string CellStyle = "overflow-wrap: anywhere; overflow: clip; min-width: 90px;";
    /// <summary>
    /// SVG path markup passed as the back button's StartIcon.
    /// </summary>
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    /// <summary>
    /// Sequence numbers in each builder method are fixed literals that only increase. The renderer
    /// diffs by them, so reordering or reusing them inside one method breaks how updates match up.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog sits outside the page container and renders only while
        // _reminderNotApplicableDialogVisible is true.
        builder.OpenComponent<ReminderNotApplicableDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", _reminderNotApplicableDialogVisible);
        // Without this callback the field would stay true after the dialog closes itself, and the
        // dialog would reopen on the next render.
        builder.AddComponentParameter(2, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => _reminderNotApplicableDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex flex-column ma-5 ma-md-10");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex ml-n3");
        builder.AddAttribute(8, CssScope);
        builder.OpenComponent<MudButton>(9);
        builder.AddComponentParameter(10, "Class", "px-3");
        builder.AddComponentParameter(11, "Style", "color: var(--web-gray-600)");
        builder.AddComponentParameter(12, "Variant", Variant.Text);
        builder.AddComponentParameter(13, "StartIcon", BackIcon);
        builder.AddComponentParameter(14, "Href", "dashboard");
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Back)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "header");
        builder.AddAttribute(18, CssScope);
        builder.OpenComponent<PageHeader>(19);
        builder.AddComponentParameter(20, "Header", Resource.WhosHere);
        builder.AddComponentParameter(21, "ShowDivider", false);
        builder.AddComponentParameter(22, "HeaderFontSize", FontSize.Large);
        // Puts the Refresh button into the page header's action area.
        builder.AddComponentParameter(23, "HeaderActions", (RenderFragment)RenderHeaderActions);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "search");
        builder.AddAttribute(26, CssScope);
        builder.OpenComponent<BrirobexInput<string>>(27);
        builder.AddComponentParameter(28, "Style", "width: 320px");
        builder.AddComponentParameter(29, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
        builder.AddComponentParameter(30, "Placeholder", Resource.Search);
        builder.AddComponentParameter(31, "Immediate", true);
        builder.AddComponentParameter(32, "Clearable", true);
        builder.AddComponentParameter(33, "Icon", "icon-search-sm");
        builder.AddComponentParameter(34, "Value", _searchText);
        // Because the callback's receiver is this page, setting the value re-renders the page.
        // StandardTable then applies Filter again with the new text.
        builder.AddComponentParameter(35, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<StandardTable<PropertyVisitorDto>>(36);
        builder.AddComponentParameter(37, "Style", "margin-bottom: 24px;");
        // The full, unfiltered list is passed. Narrowing happens only through FilterFunc inside
        // the table.
        builder.AddComponentParameter(38, "Items", _allVisitors);
        builder.AddComponentParameter(39, "Hover", false);
        builder.AddComponentParameter(40, "FilterFunc", new Func<PropertyVisitorDto, bool>(Filter));
        builder.AddComponentParameter(41, "Loading", _isLoading);
        builder.AddComponentParameter(42, "PageSize", PageSize);
        // Two separate empty states: one offers to clear the search when nothing matches, the
        // other reports that no one is here. StandardTable decides which one to show.
        builder.AddComponentParameter(43, "FilterEmptyStateContent", (RenderFragment)RenderFilterEmptyState);
        builder.AddComponentParameter(44, "DataEmptyStateContent", (RenderFragment)RenderDataEmptyState);
        builder.AddComponentParameter(45, "HeaderContent", (RenderFragment)RenderTableHeader);
        // Curried template: the table supplies each visitor, and the inner fragment writes that
        // visitor's cells through RenderRow.
        builder.AddComponentParameter(46, "RowTemplate",
            (RenderFragment<PropertyVisitorDto>)(visitor => row => RenderRow(row, visitor)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Disabled while _refreshing is true, so a second fetch cannot start on top of one already
    /// running.
    /// </summary>
    private void RenderHeaderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexButton>(0);
        builder.AddComponentParameter(1, "Disabled", _refreshing);
        builder.AddComponentParameter(2, "Type", ButtonType.Secondary);
        // Refresh returns a Task. The EventCallback awaits it and re-renders the page when it
        // finishes.
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Refresh));
        builder.AddComponentParameter(4, "StartIcon", "icon-refresh-ccw-02");
        builder.AddComponentParameter(5, "IconSize", (ButtonSize?)ButtonSize.Medium);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Refresh)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static icon fragment used by both empty states.
    /// </summary>
    private static void RenderSearchIcon(RenderTreeBuilder builder)
    {
        builder.OpenComponent<IconCircle>(0);
        builder.AddComponentParameter(1, "Icon", "icon-search-sm");
        builder.AddComponentParameter(2, "Size", 104);
        builder.CloseComponent();
    }

    private void RenderFilterEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        // Fills the NoFound format with the visitors title.
        builder.AddComponentParameter(1, "Heading", string.Format(Resource.NoFound, Resource.VisitorsPageTitle));
        builder.AddComponentParameter(2, "Icon", (RenderFragment)RenderSearchIcon);
        builder.AddComponentParameter(3, "Controls", (RenderFragment)(controls =>
        {
            controls.OpenComponent<BrirobexButton>(0);
            controls.AddComponentParameter(1, "Type", ButtonType.Primary);
            // ClearSearch nulls _searchText. The resulting re-render clears the input's Value and
            // restores the full list.
            controls.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
            controls.AddComponentParameter(3, "Size", ButtonSize.Medium);
            controls.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.ClearSearch)));
            controls.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void RenderDataEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        builder.AddComponentParameter(1, "Heading", Resource.NoOneIsHere);
        builder.AddComponentParameter(2, "Icon", (RenderFragment)RenderSearchIcon);
        builder.CloseComponent();
    }

    /// <summary>
    /// Eight headers, whose order must match the eight cells added in RenderRow.
    /// </summary>
    private static void RenderTableHeader(RenderTreeBuilder builder)
    {
        AddSortableHeader(builder, v => v.FullName, Resource.Name);
        // Only the time column gets an initial direction, so the newest events are listed first.
        AddSortableHeader(builder, v => v.EventOccurredUtc, Resource.Time, SortDirection.Descending);
        AddSortableHeader(builder, v => v.ArrivalEventStatus, Resource.Status);
        AddSortableHeader(builder, v => v.PropertyName, Resource.PropertyName);
        AddSortableHeader(builder, v => v.JobName, Resource.Jobs);
        AddSortableHeader(builder, v => v.VisitorType, Resource.Type);
        AddSortableHeader(builder, v => v.CompanyName, Resource.Company);
        // Sorts on the first team name only, which is the same name the team cell shows.
        AddSortableHeader(builder, v => v.TeamNames.FirstOrDefault(), Resource.TeamHeader);
    }

    /// <summary>
    /// The InitialDirection parameter is added only when a direction is given. Every other column
    /// keeps the sort label's default.
    /// </summary>
    private static void AddSortableHeader(RenderTreeBuilder builder, Func<PropertyVisitorDto, object> sortBy,
        string title, SortDirection? initialDirection = null)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<PropertyVisitorDto>>(0);
            header.AddComponentParameter(1, "SortBy", sortBy);
            if (initialDirection.HasValue)
            {
                header.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
            }
            header.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, title)));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a content fragment in a styled table cell, so RenderRow can stay one line per column.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, string style, RenderFragment content)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "Style", style);
        builder.AddComponentParameter(2, "ChildContent", content);
        builder.CloseComponent();
    }

    private void RenderRow(RenderTreeBuilder builder, PropertyVisitorDto visitor)
    {
        // The first cell leaves out the 90px minimum width used by the other columns.
        AddCell(builder, "overflow-wrap: anywhere; overflow: clip;", cell => RenderVisitorDetails(cell, visitor));
        // The header sorts on the raw EventOccurredUtc value, while the cell shows the text from
        // TimeStringSinceUtc. Sorting therefore follows the timestamp, not the displayed string.
        AddCell(builder, CellStyle, cell => cell.AddContent(0, visitor.EventOccurredUtc.TimeStringSinceUtc()));
        AddCell(builder, CellStyle, cell => RenderStatus(cell, visitor));
        AddCell(builder, CellStyle, cell => cell.AddContent(0, visitor.PropertyName));
        AddCell(builder, CellStyle, cell => cell.AddContent(0, GetJobText(visitor)));
        AddCell(builder, CellStyle, cell =>
        {
            cell.OpenComponent<VisitorTypeChip>(0);
            cell.AddComponentParameter(1, "VisitorType", visitor.VisitorType);
            cell.CloseComponent();
        });
        AddCell(builder, CellStyle, cell => cell.AddContent(0, visitor.CompanyName));
        AddCell(builder, CellStyle, cell => RenderTeams(cell, visitor));
    }

    /// <summary>
    /// Lays out an avatar beside a column holding the name, the email and the phone number.
    /// </summary>
    private static void RenderVisitorDetails(RenderTreeBuilder builder, PropertyVisitorDto visitor)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center gap-3");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<UserAvatar>(3);
        builder.AddComponentParameter(4, "Name", visitor.FullName);
        builder.AddComponentParameter(5, "ImageUri", visitor.ProfileImageUri);
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex flex-column");
        builder.AddAttribute(8, "style", "max-width:300px;");
        builder.AddAttribute(9, CssScope);

        builder.OpenComponent<BrirobexText>(10);
        builder.AddComponentParameter(11, "ConcatenateText", true);
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(content => content.AddContent(0, visitor.FullName)));
        builder.CloseComponent();

        // The email line is left out whenever IsFakeEmailForNonProd returns true. The phone line
        // below is always added.
        if (!visitor.Email.IsFakeEmailForNonProd())
        {
            builder.OpenComponent<BrirobexText>(13);
            builder.AddComponentParameter(14, "ConcatenateText", true);
            builder.AddComponentParameter(15, "Color", (FontColor?)FontColor.Gray);
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(content => content.AddContent(0, visitor.Email)));
            builder.CloseComponent();
        }

        builder.OpenComponent<BrirobexText>(17);
        builder.AddComponentParameter(18, "Color", (FontColor?)FontColor.Gray);
        builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, visitor.PhoneNumber)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Always shows the arrival status chip. A reminder button is added only for visitors whose
    /// status is Arrived.
    /// </summary>
    private void RenderStatus(RenderTreeBuilder builder, PropertyVisitorDto visitor)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<VisitorArrivalStatusChip>(3);
        builder.AddComponentParameter(4, "ArrivalStatus", visitor.ArrivalEventStatus);
        builder.CloseComponent();

        if (visitor.ArrivalEventStatus == ArrivalEventStatus.Arrived)
        {
            builder.OpenComponent<BrirobexButton>(5);
            // The spinner state lives on the DTO itself, so SendReminder's changes show on the
            // matching row only.
            builder.AddComponentParameter(6, "Loading", visitor.SendingReminder);
            builder.AddComponentParameter(7, "ButtonStyle", "line-height: 15px");
            builder.AddComponentParameter(8, "StartIcon", "icon-send-01");
            builder.AddComponentParameter(9, "Size", ButtonSize.Small);
            builder.AddComponentParameter(10, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => SendReminder(visitor)));
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.SendReminder)));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Shows the first team name, plus a "+N" badge whose tooltip lists the teams when there is
    /// more than one.
    /// </summary>
    private static void RenderTeams(RenderTreeBuilder builder, PropertyVisitorDto visitor)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center gap-2");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<BrirobexText>(3);
        builder.AddComponentParameter(4, "Style", "overflow-wrap: break-word;");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, visitor.TeamNames.FirstOrDefault())));
        builder.CloseComponent();

        // If TeamNames is null, ?.Count yields null and the comparison is false, so no badge
        // appears. The same holds for a single team. With three teams, the cell shows the first
        // name, a "+2" badge, and a tooltip listing all three.
        if (visitor.TeamNames?.Count > 1)
        {
            builder.OpenComponent<MudTooltip>(6);
            builder.AddComponentParameter(7, "Placement", Placement.Start);
            builder.AddComponentParameter(8, "TooltipContent", (RenderFragment)(tooltip =>
            {
                // The tooltip repeats every team, including the first one already shown in the
                // cell.
                foreach (var team in visitor.TeamNames)
                {
                    tooltip.OpenElement(0, "div");
                    tooltip.AddAttribute(1, "style", "max-width: 250px;");
                    tooltip.AddAttribute(2, CssScope);
                    tooltip.OpenComponent<BrirobexText>(3);
                    tooltip.AddComponentParameter(4, "ConcatenateText", true);
                    tooltip.AddComponentParameter(5, "Color", (FontColor?)FontColor.White);
                    tooltip.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, team)));
                    tooltip.CloseComponent();
                    tooltip.CloseElement();
                }
            }));
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(badge =>
            {
                badge.OpenComponent<OpBadge>(0);
                badge.AddComponentParameter(1, "Text", $"+{visitor.TeamNames.Count - 1}");
                badge.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Redirect if not available for active company
        _user = await UserService.GetLoggedInUserAsync(false);
        // Refresh later dereferences ActiveCompanyId, so returning here keeps it from ever running
        // without a company.
        if (_user.ActiveCompanyId is null)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        // Only users who are neither company admins nor property admins in any team of the active
        // company are sent home, with a warning snackbar.
        if (_user.IsCompanyAdmin == false && _user.IsPropertyAdminInAnyTeamForActiveCompany == false)
        {
            NavigationManager.NavigateToHome();
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            return;
        }

        _isLoading = true;
        // The first fetch also clears _refreshing, which enables the Refresh button.
        await Refresh();
        _isLoading = false;
    }

    /// <summary>
    /// A blank or whitespace comment yields just the job name. JobName "Plumbing" with comment
    /// "leak" gives "Plumbing: leak".
    /// </summary>
    private static string GetJobText(PropertyVisitorDto dto)
    {
        if (string.IsNullOrWhiteSpace(dto.OtherJobComment))
        {
            return dto.JobName;
        }

        return $"{dto.JobName}: {dto.OtherJobComment}";
    }

    /// <summary>
    /// Renders twice: once before the fetch so the button shows as disabled, and once after so the
    /// new list and the enabled button appear. InvokeAsync runs StateHasChanged on the renderer's
    /// context.
    /// </summary>
    private async Task Refresh()
    {
        _refreshing = true;
        await InvokeAsync(StateHasChanged);
        // The null-forgiving Value relies on OnInitializedAsync having already returned for users
        // without an active company.
        var visitors =
            await CompanyService.GetCompanyVisitors(_user.ActiveCompanyId!.Value);
        _allVisitors = visitors;
        _refreshing = false;
        await InvokeAsync(StateHasChanged);

    }


    /// <summary>
    /// Sets the row's loading flag, calls the property service, and clears the flag on every exit
    /// path so the button stops spinning.
    /// </summary>
    private async Task SendReminder(PropertyVisitorDto visitor)
    {
        visitor.SendingReminder = true;
        var response = await PropertyService.SendCheckinReminder(visitor.PropertyId, visitor.UserId);
        // A null response resets the button and returns without any message to the user.
        if (response is null)
        {
            visitor.SendingReminder = false;
            return;
        }

        // The server judged the reminder not applicable, so the explanatory dialog opens instead
        // of a snackbar.
        if (response.ReminderNotApplicable)
        {
            _reminderNotApplicableDialogVisible = true;
            visitor.SendingReminder = false;
            return;
        }

        if (response.NotificationSent)
        {
            Snackbar.Add(Resource.Sent, Severity.Success);
        }
        else
        {
            // Uses the Minutes component (0 to 59) of the time left until the next reminder is
            // allowed. With 2m30s left, Minutes is 2. Pluralisation picks the singular or plural
            // format from that count, and the format is then filled with the visitor's name and 2.
            var timeSpan = response.NextNotificationAllowedAtUtc - DateTime.UtcNow;
            Snackbar.Add(string.Format(timeSpan.Minutes.Pluralisation(
                Resource.ReminderCooldownMessageFormatSingular, 
                Resource.ReminderCooldownMessageFormatPlural), visitor.FullName, timeSpan.Minutes), 
                Severity.Error);
        }

        visitor.SendingReminder = false;
    }

    /// <summary>
    /// Null rows never match. A blank search matches everything. Otherwise a row matches if
    /// MatchesFilter accepts its name, email, phone, property, company or first team.
    /// </summary>
    private bool Filter(PropertyVisitorDto visitor)
    {
        if (visitor is null) return false;
        if (string.IsNullOrWhiteSpace(_searchText)) return true;

        // Only the first team is searched, and the team is checked for null before MatchesFilter
        // is called on it.
        return 
            visitor.FullName.MatchesFilter(_searchText) ||
            visitor.Email.MatchesFilter(_searchText) ||
            visitor.PhoneNumber.MatchesFilter(_searchText) ||
            visitor.PropertyName.MatchesFilter(_searchText) ||
            visitor.CompanyName.MatchesFilter(_searchText) ||
            (visitor.TeamNames.FirstOrDefault() is not null && visitor.TeamNames.FirstOrDefault()!.MatchesFilter(_searchText));
    }

    /// <summary>
    /// The EventCallback that invokes this re-renders the page, which clears the input and the
    /// filter together.
    /// </summary>
    private void ClearSearch() => _searchText = null;
}
