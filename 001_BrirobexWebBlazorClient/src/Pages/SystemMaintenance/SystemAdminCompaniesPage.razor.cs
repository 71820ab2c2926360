/*
 * Shows system administrators and support staff a server-paged, sortable and filterable table of
 * companies, with inline editing of each company's Chargebee id and country code and per-row menus
 * for admin actions. The table pulls rows through LoadPageData, which reads the search text and
 * four filter flags held on the page and passes them to SystemService.GetCompanies. Filter chips
 * and the search box change that state and then ask the captured table to reload. The dialogs'
 * save callbacks reload only the current page. Inline edits follow a fixed cycle: BackupCompany
 * snapshots the two editable values, ResetCompany restores them, and OnSaveChangesClicked compares
 * against the snapshot before SaveChanges calls the server. Deletion first fetches the company's
 * delete check, re-renders the message box with it, and deletes only on an explicit confirmation.
 */
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Interfaces;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.User;
using Portable.Dtos;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// Routable page component. All of its markup is produced in BuildRenderTree, and the methods below
/// it are the handlers and data loaders that markup wires up.
/// </summary>
[Route("/system-maintenance/companies")]
public class SystemAdminCompaniesPage : ComponentBase
{
    #region Properties

    /// <summary>
    /// Reports the outcome of deletes and updates to the user: success, nothing to update, or an
    /// unexpected failure.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; }
    /// <summary>
    /// Used once during initialisation to fetch the logged-in user, whose IsSystemAdmin flag
    /// decides which row menu items render.
    /// </summary>
    [Inject] private IUserService UserService { get; set; }
    /// <summary>
    /// Every server call on the page goes through this service: the paged listing, the delete
    /// check, the delete itself and the Chargebee id and country update.
    /// </summary>
    [Inject] private ISystemMaintenanceService SystemService { get; set; }
    /// <summary>
    /// Used only by NavigateToManageMembers for client-side navigation to a company's memberships
    /// page.
    /// </summary>
    [Inject] private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Starts true so the table shows its loading state before the first batch arrives.
    /// LoadPageData sets it true at the start of every fetch and false at the end.
    /// </summary>
    private bool _loading = true;
    /// <summary>
    /// Starts as an empty instance so the message box title, Id, Name and the Yes button's disabled
    /// state can be read during the very first render. ConfirmDeleteCompanyIfAble replaces it with
    /// the server's answer for the chosen company.
    /// </summary>
    private DeleteCompanyDetailsForSystemDto _deleteCompanyDetails = new();
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it is only usable after the first
    /// render. ConfirmDeleteCompanyIfAble awaits its ShowAsync result.
    /// </summary>
    private MudMessageBox DeleteCompanyMessageBox { get; set; }
    /// <summary>
    /// Bound two-way to the search input. LoadPageData sends it to the server, and the empty-state
    /// messages quote it back. ClearSearch sets it to null.
    /// </summary>
    private string _searchString = "";
    /// <summary>
    /// Starts true, which keeps the pager, filter chips and search box disabled until the first
    /// batch loads. BackupCompany sets it true while a row is being edited, and cancel or commit
    /// sets it false again, so the listing can't be paged or refiltered mid-edit.
    /// </summary>
    private bool _disableTableActions = true;

    #endregion

    #region Consts

    /// <summary>
    /// Passed to the table's PageSize parameter as the number of rows per page.
    /// </summary>
    private const int PageSize = 25;

    #endregion

    #region Variables

    /// <summary>
    /// Assigned by reference capture after the first render. The row menu calls OpenFor with the
    /// row's company.
    /// </summary>
    private TransferPropertiesDialog _transferPropertiesDialog;
    /// <summary>
    /// Opened from the row menu with an awaited OpenFor. Its CompanyMerged callback reloads the
    /// current page.
    /// </summary>
    private MergeCompaniesDialog _mergeCompaniesDialog;
    /// <summary>
    /// Opened both from the row menu's Features item and from every over-limit label button in the
    /// Labels column. Its OnSave callback reloads the current page.
    /// </summary>
    private CompanyFeaturesDialog _companyFeaturesDialog;
    /// <summary>
    /// Opened from the row menu's Trial item. Its OnSave callback reloads the current page so the
    /// Trial column shows the new dates.
    /// </summary>
    private TrialDialog _trialDialog;
    /// <summary>
    /// Fetched in OnInitializedAsync. The row menu reads IsSystemAdmin from it to decide whether to
    /// show anything beyond the Dashboard link.
    /// </summary>
    private UserInfoDto _userInfo;
    /// <summary>
    /// Captured from the StandardTable during rendering. ReloadAllData and ReloadCurrentPage both
    /// go through it.
    /// </summary>
    private StandardTable<CompanyDetailsForSystemDto> _tableRef;
    /// <summary>
    /// The four filter flags are toggled by the chips in the table toolbar. Each is passed
    /// unchanged to GetCompanies, so any combination can be active at once.
    /// </summary>
    private bool _filterEtdSeatsOver;
    private bool _filterTeamLocatorSeatsOver;
    private bool _filterSmsLimitOver;
    private bool _filterSmsLimitWarn;
    
    // Used when the user is editing chargebeeId or country
    private string _initialChargebeeId;
    /// <summary>
    /// Both fields hold the row's values from before the edit, as set by BackupCompany. They are
    /// null when no edit is pending: ResetCompany clears them, and so does a successful
    /// SaveChanges.
    /// </summary>
    private string _initialCountryCode;

    #endregion

    #region Lifecycle

    /// <summary>
    /// Runs the base initialisation and then loads the logged-in user that the admin-only menu
    /// items depend on.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _userInfo = await UserService.GetLoggedInUserAsync(false);
    }

    #endregion
    /// <summary>
    /// Builds the page title, the role-restricted companies table, the delete confirmation box and
    /// the four dialogs. The integer passed to each builder call is Blazor's sequence number for
    /// that call site. The renderer diffs frames by it, so numbers must stay unique literals; a new
    /// frame gets a new number instead of reusing or computing one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.NavSysAdminCompanies);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenComponent<LoggedInAuthorizeView>(3);
        // Passes SystemAdmin and SystemSupport as the roles for the authorize view that wraps the
        // whole table.
        builder.AddComponentParameter(4, "Roles", new List<UserRoleType>
        {
            UserRoleType.SystemAdmin,
            UserRoleType.SystemSupport
        });
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "pa-4 h100");
            content.AddAttribute(8, "b-5s5mrtebgk");
            content.OpenComponent<StandardTable<CompanyDetailsForSystemDto>>(9);
            content.AddComponentParameter(10, "Heading", "Companies");
            content.AddComponentParameter(11, "CommitEditTooltip", Resource.Save);
            // All three edit hooks are Action<object>, so each handler receives the row as object
            // and checks or casts it to CompanyDetailsForSystemDto itself.
            content.AddComponentParameter(12, "RowEditPreview", new Action<object>(BackupCompany));
            content.AddComponentParameter(13, "RowEditCancel", new Action<object>(ResetCompany));
            content.AddComponentParameter(14, "RowEditCommit", new Action<object>(OnSaveChangesClicked));
            content.AddComponentParameter(15, "CanCancelEdit", true);
            content.AddComponentParameter(16, "PageSize", PageSize);
            // The table calls LoadPageData with skip, take, sort direction and sort label whenever
            // it needs rows. That makes it the single point where filters and search reach the
            // server.
            content.AddComponentParameter(17, "GetServerData", new StandardTable<CompanyDetailsForSystemDto>.GetBatch(LoadPageData));
            // Loading and PagerDisabled are read from the fields at render time, so changes to
            // them only show after a re-render. That is why LoadPageData and the edit handlers
            // call StateHasChanged.
            content.AddComponentParameter(18, "Loading", _loading);
            content.AddComponentParameter(19, "ScrollTable", true);
            content.AddComponentParameter(20, "Style", "height: 100%;");
            content.AddComponentParameter(21, "PagerDisabled", _disableTableActions);
            content.AddAttribute(22, "ToolBarActions", (RenderFragment)(section =>
            {
                // Multi-selection chip set. Each chip flips its own flag independently, so
                // selecting "SMS Limit Over" and "SMS Limit Warn" together sends both as true.
                section.OpenComponent<MudChipSet<string>>(23);
                section.AddComponentParameter(24, "SelectionMode", SelectionMode.MultiSelection);
                section.AddComponentParameter(25, "Style", "border-radius: 4px;");
                section.AddAttribute(26, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudChip<string>>(27);
                    inner.AddComponentParameter(28, "Text", "Etd Caller Over");
                    inner.AddComponentParameter(29, "Variant", MudBlazor.Variant.Outlined);
                    inner.AddComponentParameter(30, "Color", MudBlazor.Color.Default);
                    inner.AddComponentParameter(31, "SelectedColor", MudBlazor.Color.Error);
                    inner.AddComponentParameter(32, "Disabled", _disableTableActions);
                    // Flips the flag and reloads from the server. LoadPageData picks up the new
                    // value, so a second click turns the filter off and triggers another reload.
                    inner.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ =>
                    {
                        _filterEtdSeatsOver = !_filterEtdSeatsOver;
                        await ReloadAllData();
                    }));
                    inner.CloseComponent();
                    inner.AddMarkupContent(34, "\r\n                    ");
                    inner.OpenComponent<MudChip<string>>(35);
                    inner.AddComponentParameter(36, "Text", "Team Locator Over");
                    inner.AddComponentParameter(37, "Variant", MudBlazor.Variant.Outlined);
                    inner.AddComponentParameter(38, "Color", MudBlazor.Color.Default);
                    inner.AddComponentParameter(39, "SelectedColor", MudBlazor.Color.Error);
                    inner.AddComponentParameter(40, "Disabled", _disableTableActions);
                    inner.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ =>
                    {
                        _filterTeamLocatorSeatsOver = !_filterTeamLocatorSeatsOver;
                        await ReloadAllData();
                    }));
                    inner.CloseComponent();
                    inner.AddMarkupContent(42, "\r\n                    ");
                    inner.OpenComponent<MudChip<string>>(43);
                    inner.AddComponentParameter(44, "Text", "SMS Limit Over");
                    inner.AddComponentParameter(45, "Variant", MudBlazor.Variant.Outlined);
                    inner.AddComponentParameter(46, "Color", MudBlazor.Color.Default);
                    inner.AddComponentParameter(47, "SelectedColor", MudBlazor.Color.Error);
                    inner.AddComponentParameter(48, "Disabled", _disableTableActions);
                    inner.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ =>
                    {
                        _filterSmsLimitOver = !_filterSmsLimitOver;
                        await ReloadAllData();
                    }));
                    inner.CloseComponent();
                    inner.AddMarkupContent(50, "\r\n                    ");
                    inner.OpenComponent<MudChip<string>>(51);
                    inner.AddComponentParameter(52, "Text", "SMS Limit Warn");
                    inner.AddComponentParameter(53, "Variant", MudBlazor.Variant.Outlined);
                    inner.AddComponentParameter(54, "Color", MudBlazor.Color.Default);
                    inner.AddComponentParameter(55, "SelectedColor", MudBlazor.Color.Error);
                    inner.AddComponentParameter(56, "Disabled", _disableTableActions);
                    inner.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ =>
                    {
                        _filterSmsLimitWarn = !_filterSmsLimitWarn;
                        await ReloadAllData();
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(58, "\r\n                ");
                section.OpenComponent<BrirobexInput<string>>(59);
                // The string the debounce callback receives is discarded, because ReloadAllData
                // takes no arguments. The search text reaches the server through _searchString,
                // which ValueChanged keeps current.
                section.AddComponentParameter(60, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, ReloadAllData));
                section.AddComponentParameter(61, "Placeholder", Resource.Search);
                section.AddComponentParameter(62, "Icon", "icon-search-sm");
                section.AddComponentParameter(63, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
                section.AddComponentParameter(64, "Clearable", true);
                section.AddComponentParameter(65, "Disabled", _disableTableActions);
                section.AddComponentParameter(66, "Value", _searchString);
                // Keeps the field in step with every keystroke, so the next reload and the
                // empty-state messages both use the latest text.
                section.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _searchString = value));
                section.CloseComponent();
            }));
            // The empty-state content shown when filtering finds nothing. It quotes _searchString
            // in both messages and offers a button that runs ClearSearch.
            content.AddAttribute(68, "FilterEmptyStateContent", (RenderFragment)(section =>
            {
                section.OpenComponent<TableEmptyState>(69);
                section.AddComponentParameter(70, "Heading", string.Format(Resource.NoFound, Resource.Companies.ToTitleCase()));
                section.AddAttribute(71, "Message", (RenderFragment)(inner =>
                {
                    inner.OpenElement(72, "div");
                    inner.AddAttribute(73, "class", "mb-1");
                    inner.AddAttribute(74, "b-5s5mrtebgk");
                    inner.OpenComponent<BrirobexText>(75);
                    inner.AddComponentParameter(76, "Size", FontSize.TextSm);
                    inner.AddComponentParameter(77, "Weight", FontWeight.Medium);
                    inner.AddAttribute(78, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddContent(79, string.Format(Resource.SearchNotMatchResults, _searchString, Resource.Companies.ToTitleCase()));
                    }));
                    inner.CloseComponent();
                    inner.AddMarkupContent(80, "\r\n                             ");
                    inner.OpenComponent<BrirobexText>(81);
                    inner.AddComponentParameter(82, "Size", FontSize.TextSm);
                    inner.AddComponentParameter(83, "Weight", FontWeight.Medium);
                    inner.AddAttribute(84, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddContent(85, string.Format(Resource.TryAgainOrAdd, _searchString));
                    }));
                    inner.CloseComponent();
                    inner.CloseElement();
                }));
                section.AddAttribute(86, "Icon", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<IconCircle>(87);
                    inner.AddComponentParameter(88, "Icon", "icon-search-sm");
                    inner.AddComponentParameter(89, "Size", 104);
                    inner.CloseComponent();
                }));
                section.AddAttribute(90, "Controls", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<BrirobexButton>(91);
                    inner.AddComponentParameter(92, "Type", ButtonType.Secondary);
                    inner.AddComponentParameter(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
                    inner.AddAttribute(94, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddContent(95, Resource.ClearSearch);
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
            }));
            // The empty-state content used when there are no companies to list at all, with a
            // fixed heading and no controls.
            content.AddAttribute(96, "DataEmptyStateContent", (RenderFragment)(section =>
            {
                section.OpenComponent<TableEmptyState>(97);
                section.AddComponentParameter(98, "Heading", "No companies exist");
                section.AddAttribute(99, "Icon", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<IconCircle>(100);
                    inner.AddComponentParameter(101, "Icon", "icon-file-04");
                    inner.AddComponentParameter(102, "Size", 104);
                    inner.CloseComponent();
                }));
                section.CloseComponent();
            }));
            // Sortable headers use CompaniesSortColumn member names as SortLabel. LoadPageData
            // parses the label back with Enum.Parse, so each label must match a member name
            // exactly. Labels, Trial, Admin Ids and Country have no sort label.
            content.AddAttribute(103, "HeaderContent", (RenderFragment)(section =>
            {
                section.OpenComponent<MudTh>(104);
                section.AddAttribute(105, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTableSortLabel<CompanyDetailsForSystemDto>>(106);
                    inner.AddComponentParameter(107, "SortLabel", CompaniesSortColumn.Id.ToString());
                    // Id sorts ascending initially, which gives the first load its default order.
                    inner.AddComponentParameter(108, "InitialDirection", SortDirection.Ascending);
                    inner.AddAttribute(109, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddMarkupContent(110, "\r\n                        Id\r\n                    ");
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(111, "\r\n                ");
                section.OpenComponent<MudTh>(112);
                section.AddAttribute(113, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTableSortLabel<CompanyDetailsForSystemDto>>(114);
                    inner.AddComponentParameter(115, "SortLabel", CompaniesSortColumn.Name.ToString());
                    inner.AddAttribute(116, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddMarkupContent(117, "\r\n                        Name\r\n                    ");
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(118, "\r\n                ");
                section.OpenComponent<MudTh>(119);
                section.AddAttribute(120, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(121, "Labels");
                }));
                section.CloseComponent();
                section.AddMarkupContent(122, "\r\n                ");
                section.OpenComponent<MudTh>(123);
                section.AddAttribute(124, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTableSortLabel<CompanyDetailsForSystemDto>>(125);
                    inner.AddComponentParameter(126, "SortLabel", CompaniesSortColumn.ChargeBeeId.ToString());
                    inner.AddAttribute(127, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddMarkupContent(128, "\r\n                        Chargebee Id\r\n                    ");
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(129, "\r\n                ");
                section.OpenComponent<MudTh>(130);
                section.AddAttribute(131, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTableSortLabel<CompanyDetailsForSystemDto>>(132);
                    inner.AddComponentParameter(133, "SortLabel", CompaniesSortColumn.NumPaidPropertyLicences.ToString());
                    inner.AddAttribute(134, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddMarkupContent(135, "\r\n                        Num Paid Property Licences\r\n                    ");
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(136, "\r\n                ");
                section.OpenComponent<MudTh>(137);
                section.AddAttribute(138, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTableSortLabel<CompanyDetailsForSystemDto>>(139);
                    inner.AddComponentParameter(140, "SortLabel", CompaniesSortColumn.PropertySubscriptionLevel.ToString());
                    inner.AddAttribute(141, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.AddMarkupContent(142, "\r\n                        Property Subscription Level\r\n                    ");
                    }));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(143, "\r\n                ");
                section.OpenComponent<MudTh>(144);
                section.AddAttribute(145, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(146, "Trial");
                }));
                section.CloseComponent();
                section.AddMarkupContent(147, "\r\n                ");
                section.OpenComponent<MudTh>(148);
                section.AddAttribute(149, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(150, "Admin Ids");
                }));
                section.CloseComponent();
                section.AddMarkupContent(151, "\r\n                ");
                section.OpenComponent<MudTh>(152);
                section.AddAttribute(153, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(154, "Country");
                }));
                section.CloseComponent();
                section.AddMarkupContent(155, "\r\n                ");
                // An empty header cell sits above the row menu column, keeping ten header cells in
                // line with the ten cells of each display row.
                section.OpenComponent<MudTh>(156);
                section.CloseComponent();
            }));
            // Display row: ten cells in the same order as the headers. Labels, Trial, Admins and
            // the menu are computed from the row rather than shown as plain fields.
            content.AddAttribute(157, "RowTemplate", (RenderFragment<CompanyDetailsForSystemDto>)(context => section =>
            {
                section.OpenComponent<MudTd>(158);
                section.AddComponentParameter(159, "DataLabel", "Id");
                section.AddAttribute(160, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(161, context.Id);
                }));
                section.CloseComponent();
                section.AddMarkupContent(162, "\r\n                ");
                section.OpenComponent<MudTd>(163);
                section.AddComponentParameter(164, "DataLabel", "Name");
                section.AddAttribute(165, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(166, context.Name);
                }));
                section.CloseComponent();
                section.AddMarkupContent(167, "\r\n                ");
                section.OpenComponent<MudTd>(168);
                section.AddAttribute(169, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenElement(170, "div");
                    inner.AddAttribute(171, "class", "d-flex flex-column gap-2");
                    inner.AddAttribute(172, "b-5s5mrtebgk");
                    // The Labels cell shows up to three destructive buttons, one for each limit
                    // the company exceeds. Each button opens the features dialog for that company.
                    if (TeamLocatorSeatsOver(context))
                    {
                        inner.OpenComponent<BrirobexButton>(173);
                        inner.AddComponentParameter(174, "Type", ButtonType.Destructive);
                        inner.AddComponentParameter(175, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _companyFeaturesDialog.OpenFor(context); }));
                        inner.AddComponentParameter(176, "Size", ButtonSize.Small);
                        inner.AddAttribute(177, "ChildContent", (RenderFragment)(leaf =>
                        {
                            // Shows used over paid. For example, seven seats used with five paid
                            // renders "Team Locator Seats (7/5)".
                            leaf.AddContent(178, string.Format("Team Locator Seats ({0}/{1})", context.NumTeamLocatorSeatsUsed, context.NumTeamLocatorSeatsPaid));
                        }));
                        inner.CloseComponent();
                    }

                    if (EtdCallerSeatsOver(context))
                    {
                        inner.OpenComponent<BrirobexButton>(179);
                        inner.AddComponentParameter(180, "Type", ButtonType.Destructive);
                        inner.AddComponentParameter(181, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _companyFeaturesDialog.OpenFor(context); }));
                        inner.AddComponentParameter(182, "Size", ButtonSize.Small);
                        inner.AddAttribute(183, "ChildContent", (RenderFragment)(leaf =>
                        {
                            leaf.AddContent(184, string.Format("Etd Caller Seats ({0}/{1})", context.NumEtdCallerSeatsUsed, context.NumEtdCallerSeatsPaid));
                        }));
                        inner.CloseComponent();
                    }

                    // Shown when either SMS check is true. The ", Warn N" suffix is added only
                    // when SmsSent exceeds SmsWarn. With SmsSent 950, SmsLimit 1000 and SmsWarn
                    // 900 it renders "SMS Sent (950/1000), Warn 900". With SmsWarn 1200 and
                    // SmsSent 1100 it renders "SMS Sent (1100/1000)" because only the limit check
                    // is true.
                    if (SmsLimitOver(context) || SmsLimitWarn(context))
                    {
                        string warn = SmsLimitWarn(context) ? ", Warn " + context.SmsWarn.ToString() : "";
                        inner.OpenComponent<BrirobexButton>(185);
                        inner.AddComponentParameter(186, "Type", ButtonType.Destructive);
                        inner.AddComponentParameter(187, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _companyFeaturesDialog.OpenFor(context); }));
                        inner.AddComponentParameter(188, "Size", ButtonSize.Small);
                        inner.AddAttribute(189, "ChildContent", (RenderFragment)(leaf =>
                        {
                            leaf.AddContent(190, string.Format("SMS Sent ({0}/{1}){2}", context.SmsSent, context.SmsLimit, warn));
                        }));
                        inner.CloseComponent();
                    }

                    inner.CloseElement();
                }));
                section.CloseComponent();
                section.AddMarkupContent(191, "\r\n                ");
                section.OpenComponent<MudTd>(192);
                section.AddComponentParameter(193, "DataLabel", "Chargebee Id");
                section.AddAttribute(194, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(195, context.ChargeBeeId);
                }));
                section.CloseComponent();
                section.AddMarkupContent(196, "\r\n                ");
                section.OpenComponent<MudTd>(197);
                section.AddComponentParameter(198, "DataLabel", "Num Paid Property Licences");
                section.AddAttribute(199, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(200, context.NumPaidPropertyLicences);
                }));
                section.CloseComponent();
                section.AddMarkupContent(201, "\r\n                ");
                section.OpenComponent<MudTd>(202);
                section.AddAttribute(203, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(204, context.PropertySubscriptionLevel.GetLocalizedDescription());
                }));
                section.CloseComponent();
                section.AddMarkupContent(205, "\r\n                ");
                section.OpenComponent<MudTd>(206);
                section.AddComponentParameter(207, "DataLabel", "Trial");
                section.AddAttribute(208, "ChildContent", (RenderFragment)(inner =>
                {
                    // Trial dates render only when a start is set. Both labels turn emerald when
                    // the current UTC time falls strictly between start and end, and gray
                    // otherwise. A trial that started ten days ago and ends in five is emerald. A
                    // missing end makes the lifted comparison false, so the labels show gray.
                    DateTime? trialStartUtc = context.TrialStartUtc;
                    if (trialStartUtc.HasValue)
                    {
                        var col = context.TrialStartUtc < DateTime.UtcNow && DateTime.UtcNow < context.TrialEndUtc ? FontColor.EmeraldStatus : FontColor.Disabled;
                        var bgColor = context.TrialStartUtc < DateTime.UtcNow && DateTime.UtcNow < context.TrialEndUtc ? "var(--web-emerald)" : "var(--web-gray-100)";
                        inner.OpenComponent<BrirobexText>(209);
                        inner.AddComponentParameter(210, "Class", "pa-1 ma-1");
                        inner.AddComponentParameter(211, "Size", FontSize.TextSm);
                        inner.AddComponentParameter(212, "Weight", FontWeight.Medium);
                        inner.AddComponentParameter(213, "Color", (FontColor?)col);
                        inner.AddComponentParameter(214, "Style", "border-radius: 5px; background-color: " + bgColor + "; width: fit-content;");
                        inner.AddAttribute(215, "ChildContent", (RenderFragment)(leaf =>
                        {
                            leaf.AddContent(216, "Start: ");
                            leaf.AddContent(217, context.TrialStartUtc);
                            leaf.AddContent(218, " utc");
                        }));
                        inner.CloseComponent();
                        inner.AddMarkupContent(219, "\r\n                        ");
                        inner.OpenComponent<BrirobexText>(220);
                        inner.AddComponentParameter(221, "Class", "pa-1 ma-1");
                        inner.AddComponentParameter(222, "Size", FontSize.TextSm);
                        inner.AddComponentParameter(223, "Weight", FontWeight.Medium);
                        inner.AddComponentParameter(224, "Color", (FontColor?)col);
                        inner.AddComponentParameter(225, "Style", "border-radius: 5px; background-color: " + bgColor + "; width: fit-content;");
                        inner.AddAttribute(226, "ChildContent", (RenderFragment)(leaf =>
                        {
                            leaf.AddContent(227, "End: ");
                            leaf.AddContent(228, context.TrialEndUtc);
                            leaf.AddContent(229, " utc");
                        }));
                        inner.CloseComponent();
                    }
                }));
                section.CloseComponent();
                section.AddMarkupContent(230, "\r\n                ");
                section.OpenComponent<MudTd>(231);
                section.AddComponentParameter(232, "DataLabel", "Admins");
                section.AddAttribute(233, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenElement(234, "div");
                    inner.AddAttribute(235, "class", "d-flex flex-wrap");
                    inner.AddAttribute(236, "b-5s5mrtebgk");
                    // Each company admin id becomes its own AccessUserLink, passed as a string. An
                    // empty id list leaves the flex container empty.
                    foreach (long companyAdminId in context.CompanyAdminIds)
                    {
                        inner.OpenComponent<AccessUserLink>(237);
                        inner.AddComponentParameter(238, "UserIdOrEmail", companyAdminId.ToString());
                        inner.AddComponentParameter(239, "Class", "px-1");
                        inner.CloseComponent();
                    }
                    inner.CloseElement();
                }));
                section.CloseComponent();
                section.AddMarkupContent(240, "\r\n                ");
                section.OpenComponent<MudTd>(241);
                section.AddComponentParameter(242, "DataLabel", "Country");
                section.AddAttribute(243, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(244, context.CountryCode);
                }));
                section.CloseComponent();
                section.AddMarkupContent(245, "\r\n                ");
                section.OpenComponent<MudTd>(246);
                section.AddAttribute(247, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenElement(248, "div");
                    inner.AddAttribute(249, "class", "d-flex justify-end kebab-menu-container");
                    inner.AddAttribute(250, "b-5s5mrtebgk");
                    inner.OpenComponent<BrirobexMenu>(251);
                    inner.AddComponentParameter(252, "Icon", "icon-dots-vertical");
                    inner.AddComponentParameter(253, "MaxHeight", 400);
                    inner.AddComponentParameter(254, "Size", MudBlazor.Size.Large);
                    inner.AddAttribute(255, "ChildContent", (RenderFragment)(leaf =>
                    {
                        leaf.OpenComponent<BrirobexMenuItem>(256);
                        // Relative link to the company dashboard, opened in a new browsing context
                        // through the "_blank" target.
                        leaf.AddComponentParameter(257, "Href", $"companies/{context.Id}/dashboard");
                        leaf.AddComponentParameter(258, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 19H5V5h7V3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2v-7h-2v7zM14 3v2h3.59l-9.83 9.83 1.41 1.41L19 6.41V10h2V3h-7z\"/>");
                        leaf.AddComponentParameter(259, "Target", "_blank");
                        leaf.AddAttribute(260, "ChildContent", (RenderFragment)(menuText =>
                        {
                            menuText.AddMarkupContent(261, "\r\n                                    Dashboard\r\n                            ");
                        }));
                        leaf.CloseComponent();
                        // Users without IsSystemAdmin, such as the support role, see only the
                        // Dashboard link. Manage Members, Transfer, Merge, Features, Trial and
                        // Delete all require this flag.
                        if (_userInfo.IsSystemAdmin)
                        {
                            leaf.OpenComponent<BrirobexMenuItem>(262);
                            leaf.AddComponentParameter(263, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { NavigateToManageMembers(context.Id); }));
                            leaf.AddAttribute(264, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(265, "Manage Members");
                            }));
                            leaf.CloseComponent();
                            leaf.AddMarkupContent(266, "\r\n                                ");
                            leaf.OpenComponent<BrirobexMenuItem>(267);
                            leaf.AddComponentParameter(268, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _transferPropertiesDialog.OpenFor(context); }));
                            leaf.AddAttribute(269, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(270, "Transfer Properties To");
                            }));
                            leaf.CloseComponent();
                            leaf.AddMarkupContent(271, "\r\n                                ");
                            leaf.OpenComponent<BrirobexMenuItem>(272);
                            // The only menu handler that awaits its dialog's OpenFor, since the
                            // merge dialog's open call returns a task.
                            leaf.AddComponentParameter(273, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await _mergeCompaniesDialog.OpenFor(context)));
                            leaf.AddAttribute(274, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(275, "Merge Companies Into");
                            }));
                            leaf.CloseComponent();
                            leaf.AddMarkupContent(276, "\r\n                                ");
                            leaf.OpenComponent<BrirobexMenuItem>(277);
                            leaf.AddComponentParameter(278, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _companyFeaturesDialog.OpenFor(context); }));
                            leaf.AddAttribute(279, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(280, "Features");
                            }));
                            leaf.CloseComponent();
                            leaf.AddMarkupContent(281, "\r\n                                ");
                            leaf.OpenComponent<BrirobexMenuItem>(282);
                            leaf.AddComponentParameter(283, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _trialDialog.OpenFor(context); }));
                            leaf.AddAttribute(284, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(285, "Trial");
                            }));
                            leaf.CloseComponent();
                            leaf.AddMarkupContent(286, "\r\n                                ");
                            leaf.OpenComponent<BrirobexMenuItem>(287);
                            // Runs the delete-check, confirm and delete sequence in
                            // ConfirmDeleteCompanyIfAble for this row's company.
                            leaf.AddComponentParameter(288, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmDeleteCompanyIfAble(context)));
                            leaf.AddComponentParameter(289, "Icon", "icon-trash-01");
                            leaf.AddComponentParameter(290, "Destructive", true);
                            leaf.AddAttribute(291, "ChildContent", (RenderFragment)(menuText =>
                            {
                                menuText.AddContent(292, Resource.Delete);
                            }));
                            leaf.CloseComponent();
                        }
                    }));
                    inner.CloseComponent();
                    inner.CloseElement();
                }));
                section.CloseComponent();
            }));
            // Editing row: only Chargebee Id and Country become text fields. It has nine cells and
            // no menu cell, and the Labels and Trial cells are left empty.
            content.AddAttribute(293, "RowEditingTemplate", (RenderFragment<CompanyDetailsForSystemDto>)(context => section =>
            {
                section.OpenComponent<MudTd>(294);
                section.AddComponentParameter(295, "DataLabel", "Id");
                section.AddAttribute(296, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(297, context.Id);
                }));
                section.CloseComponent();
                section.AddMarkupContent(298, "\r\n                ");
                section.OpenComponent<MudTd>(299);
                section.AddComponentParameter(300, "DataLabel", "Name");
                section.AddAttribute(301, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(302, context.Name);
                }));
                section.CloseComponent();
                section.AddMarkupContent(303, "\r\n                ");
                section.OpenComponent<MudTd>(304);
                section.CloseComponent();
                section.AddMarkupContent(305, "\r\n                ");
                section.OpenComponent<MudTd>(306);
                section.AddComponentParameter(307, "DataLabel", "Chargebee Id");
                section.AddAttribute(308, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTextField<string>>(309);
                    inner.AddComponentParameter(310, "Value", context.ChargeBeeId);
                    // Edits write straight into the row's DTO as they happen. That is why
                    // BackupCompany must snapshot the values first, so cancel or a failed save can
                    // put them back.
                    inner.AddComponentParameter(311, "ValueChanged", EventCallback.Factory.Create<string>(this, value => context.ChargeBeeId = value));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(312, "\r\n                ");
                section.OpenComponent<MudTd>(313);
                section.AddComponentParameter(314, "DataLabel", "Num Paid Property Licences");
                section.AddAttribute(315, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(316, context.NumPaidPropertyLicences);
                }));
                section.CloseComponent();
                section.AddMarkupContent(317, "\r\n                ");
                section.OpenComponent<MudTd>(318);
                section.AddAttribute(319, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(320, context.PropertySubscriptionLevel.GetLocalizedDescription());
                }));
                section.CloseComponent();
                section.AddMarkupContent(321, "\r\n                ");
                section.OpenComponent<MudTd>(322);
                section.CloseComponent();
                section.AddMarkupContent(323, "\r\n                ");
                section.OpenComponent<MudTd>(324);
                section.AddComponentParameter(325, "DataLabel", "Admins");
                section.AddAttribute(326, "ChildContent", (RenderFragment)(inner =>
                {
                    // Admin ids are shown as plain space-separated text while editing, so [12, 40]
                    // renders as "12 40".
                    inner.AddContent(327, string.Join<long>(" ", context.CompanyAdminIds));
                }));
                section.CloseComponent();
                section.AddMarkupContent(328, "\r\n                ");
                section.OpenComponent<MudTd>(329);
                section.AddComponentParameter(330, "DataLabel", "Country");
                section.AddAttribute(331, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.OpenComponent<MudTextField<string>>(332);
                    inner.AddComponentParameter(333, "Style", "max-width: 30px;");
                    inner.AddComponentParameter(334, "Value", context.CountryCode);
                    inner.AddComponentParameter(335, "ValueChanged", EventCallback.Factory.Create<string>(this, value => context.CountryCode = value));
                    inner.CloseComponent();
                }));
                section.CloseComponent();
            }));
            // Captures the table instance for ReloadAllData and ReloadCurrentPage. It is assigned
            // after rendering, so the field is null before the first render.
            content.AddComponentReferenceCapture(336, value => _tableRef = (StandardTable<CompanyDetailsForSystemDto>)value);
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(337, "\r\n\r\n");
        builder.OpenComponent<MudMessageBox>(338);
        // The box is rebuilt from _deleteCompanyDetails on every render, and its title depends on
        // CanDelete. ConfirmDeleteCompanyIfAble re-renders after fetching details so the box
        // describes the chosen company before it opens.
        builder.AddComponentParameter(339, "Title", _deleteCompanyDetails.CanDelete ? "Are you absolutely sure?" : "This company cannot be deleted");
        builder.AddAttribute(340, "MessageContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudPaper>(341);
            content.AddComponentParameter(342, "Class", "pa-4");
            content.AddComponentParameter(343, "Elevation", 3);
            content.AddAttribute(344, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<MudText>(345);
                section.AddAttribute(346, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(347, "Id: ");
                    inner.AddContent(348, _deleteCompanyDetails.Id);
                }));
                section.CloseComponent();
                section.AddMarkupContent(349, "\r\n            ");
                section.OpenComponent<MudText>(350);
                section.AddAttribute(351, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(352, "Name: ");
                    inner.AddContent(353, _deleteCompanyDetails.Name);
                }));
                section.CloseComponent();
                // The Chargebee id line appears in red only when the company has a non-empty id.
                if (!string.IsNullOrEmpty(_deleteCompanyDetails.ChargeBeeId))
                {
                    section.OpenComponent<MudText>(354);
                    section.AddComponentParameter(355, "Color", MudBlazor.Color.Error);
                    section.AddAttribute(356, "ChildContent", (RenderFragment)(inner =>
                    {
                        inner.AddContent(357, "Chargebee Id: ");
                        inner.AddContent(358, _deleteCompanyDetails.ChargeBeeId);
                    }));
                    section.CloseComponent();
                }
                section.OpenComponent<MudText>(359);
                // The property count turns red once the company has at least one property and
                // stays in the default colour at zero.
                section.AddComponentParameter(360, "Color", _deleteCompanyDetails.NumProperties > 0 ? MudBlazor.Color.Error : MudBlazor.Color.Default);
                section.AddAttribute(361, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddMarkupContent(362, "\r\n                Number of properties: ");
                    inner.AddContent(363, _deleteCompanyDetails.NumProperties);
                }));
                section.CloseComponent();
                section.AddMarkupContent(364, "\r\n            ");
                section.OpenComponent<MudText>(365);
                section.AddAttribute(366, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(367, "Number of members: ");
                    inner.AddContent(368, _deleteCompanyDetails.NumMembers);
                }));
                section.CloseComponent();
                section.AddMarkupContent(369, "\r\n            ");
                section.OpenComponent<MudText>(370);
                section.AddAttribute(371, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(372, "Number of teams: ");
                    inner.AddContent(373, _deleteCompanyDetails.NumTeams);
                }));
                section.CloseComponent();
                section.AddMarkupContent(374, "\r\n            ");
                section.OpenComponent<MudText>(375);
                section.AddAttribute(376, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(377, "Number of property visitors: ");
                    inner.AddContent(378, _deleteCompanyDetails.NumPropertyVisitors);
                }));
                section.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(379, "YesButton", (RenderFragment)(content =>
        {
            content.OpenComponent<BrirobexButton>(380);
            content.AddComponentParameter(381, "Type", ButtonType.Destructive);
            // The destructive Yes button is disabled whenever the delete check reports that the
            // company cannot be deleted.
            content.AddComponentParameter(382, "Disabled", !_deleteCompanyDetails.CanDelete);
            content.AddAttribute(383, "ChildContent", (RenderFragment)(section =>
            {
                section.AddContent(384, "Delete forever");
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(385, "CancelButton", (RenderFragment)(content =>
        {
            content.OpenComponent<BrirobexButton>(386);
            content.AddComponentParameter(387, "Type", ButtonType.Secondary);
            content.AddAttribute(388, "ChildContent", (RenderFragment)(section =>
            {
                section.AddContent(389, "Leave it alone");
            }));
            content.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(390, value => DeleteCompanyMessageBox = (MudMessageBox)value);
        builder.CloseComponent();
        builder.AddMarkupContent(391, "\r\n\r\n");
        builder.OpenComponent<TransferPropertiesDialog>(392);
        builder.AddComponentReferenceCapture(393, value => _transferPropertiesDialog = (TransferPropertiesDialog)value);
        builder.CloseComponent();
        builder.AddMarkupContent(394, "\r\n");
        builder.OpenComponent<MergeCompaniesDialog>(395);
        // A successful merge reloads the current page. The merged company passed to the callback
        // is ignored.
        builder.AddComponentParameter(396, "CompanyMerged", EventCallback.Factory.Create<CompanyDetailsForSystemDto>(this, ReloadCurrentPage));
        builder.AddComponentReferenceCapture(397, value => _mergeCompaniesDialog = (MergeCompaniesDialog)value);
        builder.CloseComponent();
        builder.AddMarkupContent(398, "\r\n");
        builder.OpenComponent<CompanyFeaturesDialog>(399);
        // Both feature and trial saves reload only the current page, keeping the user's paging,
        // sort and filters.
        builder.AddComponentParameter(400, "OnSave", EventCallback.Factory.Create(this, ReloadCurrentPage));
        builder.AddComponentReferenceCapture(401, value => _companyFeaturesDialog = (CompanyFeaturesDialog)value);
        builder.CloseComponent();
        builder.AddMarkupContent(402, "\r\n");
        builder.OpenComponent<TrialDialog>(403);
        builder.AddComponentParameter(404, "OnSave", EventCallback.Factory.Create(this, ReloadCurrentPage));
        builder.AddComponentReferenceCapture(405, value => _trialDialog = (TrialDialog)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Strict comparison: five paid and five used is not over, while five paid and six used is. The
    /// Labels cell uses the same rule to decide whether to show the button.
    /// </summary>
    private static bool EtdCallerSeatsOver(CompanyDetailsForSystemDto company)
    {
        return company.NumEtdCallerSeatsPaid < company.NumEtdCallerSeatsUsed;
    }

    private static bool TeamLocatorSeatsOver(CompanyDetailsForSystemDto company)
    {
        return company.NumTeamLocatorSeatsPaid < company.NumTeamLocatorSeatsUsed;
    }

    /// <summary>
    /// Sending exactly the limit is not over; only SmsSent above SmsLimit counts.
    /// </summary>
    private static bool SmsLimitOver(CompanyDetailsForSystemDto company)
    {
        return company.SmsSent > company.SmsLimit;
    }

    /// <summary>
    /// Independent of SmsLimit, so a warning threshold set above the limit can leave a company over
    /// the limit but not warned.
    /// </summary>
    private static bool SmsLimitWarn(CompanyDetailsForSystemDto company)
    {
        return company.SmsSent > company.SmsWarn;
    }

    /// <summary>
    /// Called by the table for each page it needs. It shows the loading state, converts the sort
    /// label to CompaniesSortColumn, and sends paging, search text, all four filter flags and sort
    /// order to the server. It then enables the table actions, clears loading and returns the
    /// batch.
    /// </summary>
    private async Task<IBatch<CompanyDetailsForSystemDto>> LoadPageData(int skip, int take, SortDirection sortDirection, string sortLabel)
    {
        _loading = true;
        // Re-renders before the awaited server call so the table's Loading parameter turns on
        // while the request is in flight.
        await InvokeAsync(StateHasChanged);
        // Enum.Parse throws for a label that is not a CompaniesSortColumn member name, so every
        // sortable header must use one.
        var sortColumn = Enum.Parse<CompaniesSortColumn>(sortLabel);

        // Descending is sent as true only for SortDirection.Descending, so both Ascending and None
        // request ascending order.
        PaginatedCompaniesDto batch = await SystemService.GetCompanies(
            skip,
            take,
            _searchString,
            _filterEtdSeatsOver,
            _filterTeamLocatorSeatsOver,
            _filterSmsLimitOver,
            _filterSmsLimitWarn,
            sortColumn,
            sortDirection == SortDirection.Descending);

        // The first successful batch is what enables the pager, chips and search box, which start
        // disabled.
        _disableTableActions = false;
        _loading = false;
        await InvokeAsync(StateHasChanged);
        return batch;
    }

    /// <summary>
    /// Asks the table to fetch server data again. The table's GetServerData, LoadPageData, then
    /// reads the current filter flags and search text.
    /// </summary>
    private async Task ReloadAllData()
    {
        await _tableRef.ReloadServerData();
    }

    /// <summary>
    /// Refetches just the page being viewed, keeping its position. Saves, merges and deletes use
    /// this path.
    /// </summary>
    private async Task ReloadCurrentPage()
    {
        await _tableRef.ReloadCurrentPageData();
    }

    /// <summary>
    /// Order matters. The delete check is fetched and the page re-rendered so the message box shows
    /// this company, and only then is the box opened. Only an explicit true result deletes;
    /// cancelling or closing does nothing. On success the page reloads before the success snackbar.
    /// On failure an error snackbar appears and the table is left as it was.
    /// </summary>
    private async Task ConfirmDeleteCompanyIfAble(CompanyDetailsForSystemDto company)
    {
        _deleteCompanyDetails = await SystemService.CheckCompanyCanBeDeleted(company.Id);
        await InvokeAsync(StateHasChanged);
        var result = await DeleteCompanyMessageBox.ShowAsync();
        if (result == true)
        {
            var success = await SystemService.DeleteCompany(company.Id);
            if (success)
            {
                await ReloadCurrentPage();
                Snackbar.Add($"{company.Name} ({company.Id}) successfully deleted", Severity.Success);
            }
            else
            {
                Snackbar.Add("Unexpected issue encountered. The company was not deleted", Severity.Error);
            }
        }
    }

    /// <summary>
    /// Runs when a row enters edit mode. For a company row it disables table actions and snapshots
    /// the Chargebee id and country that the editing fields will change. The handler is
    /// synchronous, so the re-render is queued on the renderer's context without waiting.
    /// </summary>
    private void BackupCompany(object obj)
    {
        if (obj is CompanyDetailsForSystemDto company)
        {
            _disableTableActions = true;
            _initialChargebeeId = company.ChargeBeeId;
            _initialCountryCode = company.CountryCode;
        }

        InvokeAsync(() => InvokeAsync(StateHasChanged));
    }

    /// <summary>
    /// Runs on edit cancel and after a failed save. It writes the snapshot back into the row's DTO,
    /// clears the snapshot and re-enables table actions. The direct casts require the object to be
    /// a CompanyDetailsForSystemDto.
    /// </summary>
    private void ResetCompany(object obj)
    {
        ((CompanyDetailsForSystemDto)obj).ChargeBeeId = _initialChargebeeId;
        ((CompanyDetailsForSystemDto)obj).CountryCode = _initialCountryCode;
        // Clearing the snapshot marks that no edit is pending; the next BackupCompany fills it
        // again.
        _initialChargebeeId = null;
        _initialCountryCode = null;
        _disableTableActions = false;
        InvokeAsync(() => InvokeAsync(StateHasChanged));
    }

    /// <summary>
    /// Commit handler. It re-enables table actions at once, then compares the edited values with
    /// the snapshot using ordinal string equality. Changing the country from "GB" to "IE" queues
    /// SaveChanges, while re-typing "GB" leaves both values equal and only shows "Nothing to
    /// update". That branch leaves the snapshot in place until the next BackupCompany.
    /// </summary>
    private void OnSaveChangesClicked(object obj)
    {
        if (obj is CompanyDetailsForSystemDto company)
        {
            _disableTableActions = false;
            if (company.ChargeBeeId != _initialChargebeeId || company.CountryCode != _initialCountryCode)
            {
                // SaveChanges is dispatched without being awaited, so its snackbar and reload
                // arrive after this handler has already returned.
                InvokeAsync(() => SaveChanges(company));
            }
            else
            {
                Snackbar.Add("Nothing to update", Severity.Info);
            }
            InvokeAsync(() => InvokeAsync(StateHasChanged));
        }
    }
    /// <summary>
    /// Sends the id, country code and Chargebee id to the server; note the service takes country
    /// before Chargebee id. On success it clears the snapshot and reloads the current page so the
    /// row shows the stored values. Otherwise ResetCompany puts the pre-edit values back into the
    /// row and the page re-renders.
    /// </summary>
    private async Task SaveChanges(CompanyDetailsForSystemDto company)
    {
        var success = await SystemService.UpdateCompany(company.Id, company.CountryCode, company.ChargeBeeId);
        if (success)
        {
            Snackbar.Add("Update successfully applied", Severity.Success);
            _initialChargebeeId = null;
            _initialCountryCode = null;
            await ReloadCurrentPage();
        }
        else
        {
            ResetCompany(company);
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Client-side navigation to the company's memberships page. With forceLoad false and replace
    /// false, it adds a history entry rather than reloading the app.
    /// </summary>
    private void NavigateToManageMembers(long companyId)
    {
        NavigationManager.NavigateTo($"SystemMaintenance/companies/{companyId}/memberships", false, false);
    }

    /// <summary>
    /// Sets the search text to null and queues a full reload without awaiting it. LoadPageData then
    /// sends null as the search to GetCompanies.
    /// </summary>
    private void ClearSearch()
    {
        _searchString = null;
        InvokeAsync(ReloadAllData);
    }
}
