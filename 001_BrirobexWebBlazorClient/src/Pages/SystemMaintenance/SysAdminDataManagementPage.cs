/*
 * Builds a system-admin maintenance page as a hand-written render tree, offering links to related
 * tools, a forced delete of properties by id CSV, single-user delete, an optional bulk user
 * delete, a jobs list and an on-demand weekly report email. OnInitializedAsync loads the logged-in
 * user and sets the admin flag that gates the whole page body. Each tool follows the same pattern:
 * an input writes a field through ValueChanged, a button handler calls a service, and boolean
 * fields decide which dialogs render and which buttons show loading or disabled state. Delete
 * actions are two-step: a first handler fetches or checks data and opens a confirmation, and the
 * confirmation's callback performs the delete using state stored by the first step.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Banners;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.User;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

/// <summary>
/// Routable at this path; access is narrowed twice, by the role-restricted wrapper in
/// BuildRenderTree and by the _isSystemAdmin check in BuildPageContent.
/// </summary>
[Route("/system-maintenance/data-management")]
public class SysAdminDataManagementPage : ComponentBase
{
	[Inject]
	private ISettings Settings { get; set; }
	
	[Inject]
	private IReportService ReportService { get; set; }

	[Inject]
	private ISnackbar Snackbar { get; set; }

	[Inject]
	private ISystemMaintenanceService SystemService { get; set; }

	[Inject]
	private IUserService UserService { get; set; }

	/// <summary>
	/// Raw text from the property CSV field; parsed only when the delete button is pressed, then
	/// cleared once parsing succeeds.
	/// </summary>
	private string _propertyIdCsv;
	private bool _isDeleteUserDialogVisible;
	private bool _isDeletePropertiesDialogVisible;
	private bool _isSystemAdmin;
	/// <summary>
	/// Bound to the single-user delete field; reset to empty by UserDeleted so the field clears
	/// after a successful delete.
	/// </summary>
	private string _userIdOrEmailForDelete = "";
	
	/// <summary>
	/// Ids from the last parsed CSV that the service confirmed exist; DeleteProperties sends
	/// exactly this list, so it must be filled before the confirmation dialog opens.
	/// </summary>
	private List<long> _existPropertyIds = new();
	/// <summary>
	/// Bound to a long text field, so it starts at 0 until the user types an id.
	/// </summary>
	private long _userIdForWeeklyReports;
	private UserInfoDto _loggedInUser;
	/// <summary>
	/// Held true only while the weekly report request is awaiting, so the button cannot start a
	/// second send.
	/// </summary>
	private bool _isSendReportsButtonDisabled;
	private string _bulkUserDeleteCsv;
	private bool _bulkUserDeleteConfirmationIsOpen;
	/// <summary>
	/// Server-supplied per-user scope of a bulk delete; null until the first lookup and set back to
	/// null after a successful bulk delete.
	/// </summary>
	private List<DeleteUserConfirmationDto> _bulkUserDeletionInfo;
	private bool _loadingBulkUserDeleteInfo;
	private bool _doingBulkUserDelete;
	/// <summary>
	/// Starts as an empty object and is replaced by each lookup in DeleteUser before the
	/// single-user dialog is shown.
	/// </summary>
	private DeleteUserConfirmationDto _deleteUserConfirmationDto = new();

	/// <summary>
	/// Wraps the whole page in the authorization view with only the SystemAdmin role, passing
	/// BuildPageContent as its child content. Sequence numbers here and below are fixed literals so
	/// Blazor can diff frames between renders; they must stay unique and unchanged per call site.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<LoggedInAuthorizeView>(0);
		builder.AddComponentParameter(1, "Roles", new List<UserRoleType> { UserRoleType.SystemAdmin });
		builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPageContent);
		builder.CloseComponent();
	}

	/// <summary>
	/// Renders every tool section in order, separated by dividers. Dialogs are emitted
	/// conditionally next to the section that opens them.
	/// </summary>
	private void BuildPageContent(RenderTreeBuilder builder)
	{
		// Until OnInitializedAsync has loaded the user, the flag is false, so this fragment shows
		// the not-authorised text rather than the tools.
		if (!_isSystemAdmin)
		{
			builder.OpenElement(3, "p");
			builder.AddContent(4, Resource.NotAuthorisedToAccessResource);
			builder.CloseElement();
			return;
		}

		builder.OpenComponent<BrirobexPageTitle>(5);
		builder.AddComponentParameter(6, "Title", Resource.NavSysAdminDataManagement);
		builder.CloseComponent();

		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "pa-4");

		builder.OpenComponent<PageHeader>(10);
		builder.AddComponentParameter(11, "Header", Resource.NavSysAdminDataManagement);
		builder.CloseComponent();

		builder.OpenElement(13, "div");
		builder.AddAttribute(14, "class", "ml-6 d-flex flex-column gap-4 py-4");

		builder.OpenElement(15, "div");
		builder.AddAttribute(16, "class", "d-flex flex-column gap-2");

		builder.OpenComponent<MudLink>(17);
		builder.AddComponentParameter(18, "Href", "/hangfire-dashboard");
		builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, Resource.HangfireDashboard)));
		builder.CloseComponent();

		builder.OpenComponent<MudLink>(22);
		builder.AddComponentParameter(23, "Href", "system-maintenance/data-management/bulk-upload");
		builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, "Bulk Upload")));
		builder.CloseComponent();

		builder.OpenComponent<MudLink>(27);
		builder.AddComponentParameter(28, "Href", "system-maintenance/data-management/countries");
		builder.AddAttribute(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, "Countries")));
		builder.CloseComponent();

		builder.OpenComponent<MudLink>(32);
		builder.AddComponentParameter(33, "Href", "system-maintenance/data-management-tools");
		builder.AddAttribute(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, "Data Management Tools")));
		builder.CloseComponent();

		builder.CloseElement();

		builder.OpenComponent<MudDivider>(37);
		builder.CloseComponent();

		// The confirmation dialog is only in the tree while the flag is true;
		// OpenDeletePropertiesDialog sets it only after at least one id is confirmed to exist.
		if (_isDeletePropertiesDialogVisible)
		{
			builder.OpenComponent<ConfirmActionDialog>(38);
			// Confirming runs DeleteProperties, which works on _existPropertyIds, not on the text
			// field, since that field was already cleared when the dialog opened.
			builder.AddComponentParameter(39, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteProperties));
			builder.AddComponentParameter(40, "Heading", "Confirm Delete");
			builder.AddComponentParameter(41, "IsVisible", _isDeletePropertiesDialogVisible);
			builder.AddComponentParameter(42, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isDeletePropertiesDialogVisible = value));
			builder.AddAttribute(43, "Body", (RenderFragment)(content => content.AddContent(44, "Are you sure you want to permanently delete properties?")));
			builder.CloseComponent();
		}

		builder.OpenElement(45, "div");
		builder.AddAttribute(46, "class", "d-flex flex-column gap-2");

		builder.OpenComponent<MudText>(47);
		builder.AddComponentParameter(48, "Typo", Typo.h5);
		builder.AddAttribute(49, "ChildContent", (RenderFragment)(content => content.AddContent(50, "Force Remove Properties")));
		builder.CloseComponent();

		builder.OpenElement(52, "div");
		builder.AddAttribute(53, "class", "d-flex gap-4");
		builder.AddAttribute(54, "style", "max-width: 500px;");

		builder.OpenComponent<MudTextField<string>>(55);
		builder.AddComponentParameter(56, "Variant", Variant.Outlined);
		builder.AddComponentParameter(57, "Margin", Margin.Dense);
		builder.AddComponentParameter(58, "Label", "Property Id CSV");
		builder.AddComponentParameter(59, "Clearable", true);
		builder.AddComponentParameter(60, "Value", _propertyIdCsv);
		builder.AddComponentParameter(61, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _propertyIdCsv = value));
		builder.CloseComponent();

		builder.OpenComponent<BrirobexButton>(63);
		builder.AddComponentParameter(64, "Size", ButtonSize.Small);
		builder.AddComponentParameter(65, "Type", ButtonType.Destructive);
		builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDeletePropertiesDialog));
		builder.AddAttribute(67, "ChildContent", (RenderFragment)(content => content.AddContent(68, Resource.Delete)));
		builder.CloseComponent();

		builder.CloseElement();
		builder.CloseElement();

		builder.OpenComponent<MudDivider>(70);
		builder.CloseComponent();

		// Rendered only after DeleteUser has fetched a non-null confirmation object, so the dialog
		// always receives the looked-up user's data.
		if (_isDeleteUserDialogVisible)
		{
			builder.OpenComponent<DeleteUserConfirmationDialog>(71);
			builder.AddComponentParameter(72, "DeleteInfo", _deleteUserConfirmationDto);
			// The dialog reports a completed delete through this callback; UserDeleted then clears
			// the input and hides the dialog.
			builder.AddComponentParameter(73, "UserDeleted", EventCallback.Factory.Create(this, UserDeleted));
			builder.AddComponentParameter(74, "IsVisible", _isDeleteUserDialogVisible);
			builder.AddComponentParameter(75, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isDeleteUserDialogVisible = value));
			builder.CloseComponent();
		}

		builder.OpenElement(76, "div");
		builder.AddAttribute(77, "class", "d-flex flex-column gap-2");

		builder.OpenComponent<MudText>(78);
		builder.AddComponentParameter(79, "Typo", Typo.h5);
		builder.AddAttribute(80, "ChildContent", (RenderFragment)(content => content.AddContent(81, Resource.DeleteUser)));
		builder.CloseComponent();

		builder.OpenElement(83, "div");
		builder.AddAttribute(84, "class", "d-flex gap-4");
		builder.AddAttribute(85, "style", "max-width: 500px;");

		builder.OpenComponent<MudTextField<string>>(86);
		builder.AddComponentParameter(87, "Variant", Variant.Outlined);
		builder.AddComponentParameter(88, "Margin", Margin.Dense);
		builder.AddComponentParameter(89, "Label", Resource.IdOrEmail);
		builder.AddComponentParameter(90, "Clearable", true);
		builder.AddComponentParameter(91, "Value", _userIdOrEmailForDelete);
		builder.AddComponentParameter(92, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _userIdOrEmailForDelete = value));
		builder.CloseComponent();

		builder.OpenComponent<BrirobexButton>(94);
		builder.AddComponentParameter(95, "Size", ButtonSize.Small);
		builder.AddComponentParameter(96, "Type", ButtonType.Destructive);
		builder.AddComponentParameter(97, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteUser));
		builder.AddAttribute(98, "ChildContent", (RenderFragment)(content => content.AddContent(99, Resource.Delete)));
		builder.CloseComponent();

		builder.CloseElement();
		builder.CloseElement();

		// The bulk dialog stays in the tree whenever the setting is on, and its visibility is
		// driven by IsVisible rather than by conditional rendering.
		if (Settings.IsSysAdminBulkUserDeleteEnabled)
		{
			builder.OpenComponent<EmptyBaseDialog>(100);
			builder.AddComponentParameter(101, "IsVisible", _bulkUserDeleteConfirmationIsOpen);
			builder.AddComponentParameter(102, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _bulkUserDeleteConfirmationIsOpen = value));
			builder.AddAttribute(103, "ChildContent", (RenderFragment)BuildBulkUserDeleteConfirmation);
			builder.CloseComponent();
		}

		// The bulk delete input and button only appear when the setting is on; the handlers check
		// the same setting again before calling the service.
		if (Settings.IsSysAdminBulkUserDeleteEnabled)
		{
			builder.OpenElement(203, "div");
			builder.AddAttribute(204, "class", "d-flex flex-column gap-2");
			builder.AddAttribute(205, "style", "max-width: 500px;");

			builder.OpenComponent<BrirobexText>(206);
			builder.AddComponentParameter(207, "Size", FontSize.ExtraLarge);
			builder.AddAttribute(208, "ChildContent", (RenderFragment)(content => content.AddContent(209, "Delete multiple users")));
			builder.CloseComponent();

			builder.OpenElement(211, "div");
			builder.AddAttribute(212, "class", "d-flex gap-4 align-center");

			builder.OpenComponent<BrirobexInput<string>>(213);
			builder.AddComponentParameter(214, "Label", "Users Csv");
			builder.AddComponentParameter(215, "Placeholder", "Users Csv");
			builder.AddComponentParameter(216, "Hint", "This can either be a csv of user ids or emails. Clicking delete will show scope of deletion and prompt for confirmation.");
			builder.AddComponentParameter(217, "Clearable", true);
			builder.AddComponentParameter(218, "Value", _bulkUserDeleteCsv);
			builder.AddComponentParameter(219, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _bulkUserDeleteCsv = value));
			builder.CloseComponent();

			builder.OpenComponent<BrirobexButton>(221);
			builder.AddComponentParameter(222, "Size", ButtonSize.Small);
			builder.AddComponentParameter(223, "Type", ButtonType.Destructive);
			// The lookup handler runs first and opens the confirmation dialog; no deletion happens
			// from this button.
			builder.AddComponentParameter(224, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetAndDisplayBulkUserDeleteInfo));
			// Blazor re-renders when an async handler first yields, so this spinner shows while
			// the lookup is awaited.
			builder.AddComponentParameter(225, "Loading", _loadingBulkUserDeleteInfo);
			builder.AddAttribute(226, "ChildContent", (RenderFragment)(content => content.AddContent(227, Resource.Delete)));
			builder.CloseComponent();

			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenComponent<MudDivider>(228);
		builder.CloseComponent();

		builder.OpenComponent<JobsList>(230);
		builder.CloseComponent();

		builder.OpenComponent<MudDivider>(232);
		builder.CloseComponent();

		builder.OpenComponent<MudText>(234);
		builder.AddComponentParameter(235, "Typo", Typo.h5);
		builder.AddAttribute(236, "ChildContent", (RenderFragment)(content => content.AddContent(237, "Generate Weekly Report For Specific User")));
		builder.CloseComponent();

		builder.OpenElement(239, "div");
		builder.AddAttribute(240, "class", "d-flex gap-4");
		builder.AddAttribute(241, "style", "max-width: 500px;");

		// A long-typed field, so the value passed to the report call is always a parsed number, 0
		// by default.
		builder.OpenComponent<MudTextField<long>>(242);
		builder.AddComponentParameter(243, "Variant", Variant.Outlined);
		builder.AddComponentParameter(244, "Margin", Margin.Dense);
		builder.AddComponentParameter(245, "Label", "UserId");
		builder.AddComponentParameter(246, "Value", _userIdForWeeklyReports);
		builder.AddComponentParameter(247, "ValueChanged", EventCallback.Factory.Create<long>(this, value => _userIdForWeeklyReports = value));
		builder.CloseComponent();

		builder.OpenComponent<BrirobexButton>(249);
		// The lambda reads the field when clicked, so the id sent is whatever is in the field at
		// that moment, not at render time.
		builder.AddComponentParameter(250, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => SendWeeklyVisitorReportsForUser(_userIdForWeeklyReports)));
		builder.AddComponentParameter(251, "Disabled", _isSendReportsButtonDisabled);
		builder.AddAttribute(252, "ChildContent", (RenderFragment)(content => content.AddContent(253, "Send Email")));
		builder.CloseComponent();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Content of the bulk dialog: splits the lookup results into four tabs, warns when some users
	/// will be skipped, and offers Cancel or Confirm.
	/// </summary>
	private void BuildBulkUserDeleteConfirmation(RenderTreeBuilder builder)
	{
		builder.OpenElement(104, "div");
		builder.AddAttribute(105, "class", "d-flex flex-column gap-4 pa-4");

		// Buckets are built from independent filters on each entry's flags. For example, five
		// entries with two CanDelete, one NotFound, one AlreadyDeleted and one with none of these
		// flags give badges of 2, 1, 1 and 1.
		var canDelete = _bulkUserDeletionInfo.Where(u => u.CanDelete).ToList();
		// Can't Delete excludes entries that are not found or already deleted, so those appear
		// only in their own tabs.
		var cantDelete = _bulkUserDeletionInfo.Where(u => !u.CanDelete && !u.NotFound && !u.AlreadyDeleted).ToList();
		var alreadyDeleted = _bulkUserDeletionInfo.Where(u => u.AlreadyDeleted).ToList();
		var notFound = _bulkUserDeletionInfo.Where(u => u.NotFound).ToList();

		builder.OpenComponent<BrirobexText>(106);
		builder.AddComponentParameter(107, "Size", FontSize.Large);
		builder.AddComponentParameter(108, "Weight", FontWeight.SemiBold);
		builder.AddAttribute(109, "ChildContent", (RenderFragment)(content => content.AddContent(110, "Review the following before continuing")));
		builder.CloseComponent();

		builder.OpenComponent<ViewTabs>(112);
		builder.AddComponentParameter(113, "Variant", TabVariant.Secondary);
		builder.AddAttribute(114, "ChildContent", (RenderFragment)(tabs =>
		{
			tabs.OpenComponent<ViewTab>(115);
			tabs.AddComponentParameter(116, "Name", "Can Delete");
			tabs.AddComponentParameter(117, "BadgeContent", (int?)canDelete.Count);
			tabs.AddComponentParameter(118, "IsBadgeVisible", true);
			tabs.AddAttribute(119, "ChildContent", DeleteInfoList(canDelete));
			tabs.CloseComponent();

			tabs.OpenComponent<ViewTab>(126);
			tabs.AddComponentParameter(127, "Name", "Can't Delete");
			tabs.AddComponentParameter(128, "BadgeContent", (int?)cantDelete.Count);
			tabs.AddComponentParameter(129, "IsBadgeVisible", true);
			tabs.AddAttribute(130, "ChildContent", DeleteInfoList(cantDelete));
			tabs.CloseComponent();

			tabs.OpenComponent<ViewTab>(137);
			tabs.AddComponentParameter(138, "Name", "Already Deleted");
			tabs.AddComponentParameter(139, "BadgeContent", (int?)alreadyDeleted.Count);
			tabs.AddComponentParameter(140, "IsBadgeVisible", true);
			tabs.AddAttribute(141, "ChildContent", DeleteInfoList(alreadyDeleted));
			tabs.CloseComponent();

			tabs.OpenComponent<ViewTab>(148);
			tabs.AddComponentParameter(149, "Name", "Not Found");
			tabs.AddComponentParameter(150, "BadgeContent", (int?)notFound.Count);
			tabs.AddComponentParameter(151, "IsBadgeVisible", true);
			tabs.AddAttribute(152, "ChildContent", DeleteInfoList(notFound));
			tabs.CloseComponent();
		}));
		builder.CloseComponent();

		// The warning and the copyable lists appear only when some entries will be skipped;
		// Confirm Delete sends only the canDelete ids.
		if (cantDelete.Any() || notFound.Any())
		{
			builder.OpenElement(158, "div");
			builder.AddAttribute(159, "class", "d-flex flex-column gap-2");

			builder.OpenComponent<AlertBanner>(160);
			builder.AddComponentParameter(161, "Icon", "icon-alert-triangle");
			builder.AddComponentParameter(162, "Title", "There are some users that can't be deleted or could not be found");
			builder.AddComponentParameter(163, "Subtitle", "Continuing will only delete the users that can be, copy the CSVs below before deleting.");
			builder.AddComponentParameter(164, "Severity", Severity.Warning);
			builder.CloseComponent();

			builder.OpenElement(166, "div");
			builder.AddAttribute(167, "class", "d-flex align-center gap-2");
			builder.OpenComponent<BrirobexText>(168);
			builder.AddAttribute(169, "ChildContent", (RenderFragment)(content => content.AddContent(170, "Can't be deleted ids:")));
			builder.CloseComponent();
			builder.OpenElement(172, "input");
			// Skipped users are listed by id, joined with commas so the value can be pasted back
			// into the CSV field later.
			builder.AddAttribute(173, "value", string.Join(',', cantDelete.Select(u => u.UserId)));
			builder.AddAttribute(174, "readonly", true);
			builder.AddAttribute(175, "class", "w100");
			// Selecting the whole value on focus makes the read-only list quick to copy.
			builder.AddAttribute(176, "onfocus", "this.select()");
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(178, "div");
			builder.AddAttribute(179, "class", "d-flex align-center gap-2");
			builder.OpenComponent<BrirobexText>(180);
			builder.AddAttribute(181, "ChildContent", (RenderFragment)(content => content.AddContent(182, "Not found terms:")));
			builder.CloseComponent();
			builder.OpenElement(184, "input");
			// Not-found entries have no id, so the original search terms are shown instead.
			builder.AddAttribute(185, "value", string.Join(',', notFound.Select(u => u.NotFoundTerm)));
			builder.AddAttribute(186, "readonly", true);
			builder.AddAttribute(187, "class", "w100");
			builder.AddAttribute(188, "onfocus", "this.select()");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}

		builder.OpenElement(189, "div");
		builder.AddAttribute(190, "class", "d-flex gap-2 justify-end");

		builder.OpenComponent<BrirobexButton>(191);
		builder.AddComponentParameter(192, "Type", ButtonType.Secondary);
		// Cancel only hides the dialog; _bulkUserDeletionInfo is kept until the next lookup
		// replaces it.
		builder.AddComponentParameter(193, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _bulkUserDeleteConfirmationIsOpen = false));
		builder.AddAttribute(194, "ChildContent", (RenderFragment)(content => content.AddContent(195, "Cancel")));
		builder.CloseComponent();

		builder.OpenComponent<BrirobexButton>(197);
		builder.AddComponentParameter(198, "Type", ButtonType.Destructive);
		// The id list is built from the canDelete bucket computed during this render, so only
		// users shown under Can Delete are sent.
		builder.AddComponentParameter(199, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteUsers(canDelete.Select(u => u.UserId).ToList())));
		builder.AddComponentParameter(200, "Loading", _doingBulkUserDelete);
		builder.AddAttribute(201, "ChildContent", (RenderFragment)(content => content.AddContent(202, "Confirm Delete")));
		builder.CloseComponent();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Returns a fragment listing one DeleteUserInfo per entry in a fixed-height scrolling column;
	/// an empty list renders the empty column.
	/// </summary>
	private static RenderFragment DeleteInfoList(List<DeleteUserConfirmationDto> users) => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-flex flex-column gap-4 overflow-y-auto mt-2");
		builder.AddAttribute(2, "style", "height: 400px;");
		// Reusing sequence 3 inside the loop is the normal Blazor pattern; each iteration produces
		// a sibling component frame.
		foreach (var user in users)
		{
			builder.OpenComponent<DeleteUserInfo>(3);
			builder.AddComponentParameter(4, "DeleteInfo", user);
			builder.CloseComponent();
		}
		builder.CloseElement();
	};
	
	/// <summary>
	/// The flag set here drives the check in BuildPageContent; non-admins also get an error
	/// snackbar.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		_loggedInUser = await UserService.GetLoggedInUserAsync(false);
		_isSystemAdmin = _loggedInUser.IsSystemAdmin;

		if (!_isSystemAdmin)
		{
			Snackbar.Add("Only system Admin can view this page", Severity.Error);
		}
	}
	
	/// <summary>
	/// First step of single-user delete: validates the input, fetches the confirmation data, then
	/// opens the dialog that performs the delete.
	/// </summary>
	private async Task DeleteUser()
	{
		if (string.IsNullOrWhiteSpace(_userIdOrEmailForDelete))
		{
			Snackbar.Add("Please enter the user Id or email", Severity.Error);
			return;
		}

		// A null result ends the handler silently here, leaving the dialog closed and the input
		// unchanged.
		_deleteUserConfirmationDto = await SystemService.GetDeleteUserConfirmationDto(_userIdOrEmailForDelete);
		if (_deleteUserConfirmationDto == null)
		{
			return;
		}

		_isDeleteUserDialogVisible = true;
		// Queues a re-render so the dialog is added to the tree now that its flag and data are
		// set.
		await InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// Called by the dialog after a delete succeeds; clearing the input prevents a second lookup of
	/// the same user.
	/// </summary>
	private async Task UserDeleted()
	{
		_userIdOrEmailForDelete = "";
		_isDeleteUserDialogVisible = false;
		await InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// First step of bulk delete: sends the raw CSV to the service and, on success, stores the
	/// per-user scope and opens the confirmation dialog.
	/// </summary>
	private async Task GetAndDisplayBulkUserDeleteInfo()
	{
		if (!Settings.IsSysAdminBulkUserDeleteEnabled)
		{
			return;
		}
		
		// Set before the await so the button's Loading state is visible while the request runs;
		// every exit path below resets it.
		_loadingBulkUserDeleteInfo = true;
		var deleteInfo = await SystemService.GetBulkUserDeletionInfo(_bulkUserDeleteCsv);

		if (deleteInfo == null)
		{
			Snackbar.Add("Failed to get delete info", Severity.Error);
			_loadingBulkUserDeleteInfo = false;
			return;
		}

		// Info is stored before the dialog flag, so the confirmation content reads the new list
		// when it next renders.
		_bulkUserDeletionInfo = deleteInfo;
		_bulkUserDeleteConfirmationIsOpen = true;
		_loadingBulkUserDeleteInfo = false;
		await InvokeAsync(StateHasChanged);
	}
	
	/// <summary>
	/// Second step of bulk delete, called with the Can Delete ids only. On failure the dialog stays
	/// open with its data so the user can retry or cancel.
	/// </summary>
	private async Task DeleteUsers(List<long> userIds)
	{
		if (!Settings.IsSysAdminBulkUserDeleteEnabled)
		{
			return;
		}
		
		_doingBulkUserDelete = true;
		var success = await SystemService.DeleteUsers(userIds);

		if (!success)
		{
			Snackbar.Add("Delete failed, check log for info", Severity.Error);
			_doingBulkUserDelete = false;
			return;
		}

		// On success the stored scope is dropped and the dialog closed, so the next bulk delete
		// must start with a fresh lookup.
		Snackbar.Add("Delete success", Severity.Success);
		_bulkUserDeletionInfo = null;
		_bulkUserDeleteConfirmationIsOpen = false;
		_doingBulkUserDelete = false;
		await InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// First step of forced property delete: parses the CSV, keeps only ids the service says exist,
	/// and opens the confirmation if any remain.
	/// </summary>
	private async Task OpenDeletePropertiesDialog()
	{
		if (string.IsNullOrWhiteSpace(_propertyIdCsv))
		{
			Snackbar.Add("Please input property Id CSV data", Severity.Error);
			return;
		}

		// Parse errors from ExtractFromCsv, such as an empty entry in "1,,2" or a value too large
		// for long, are reported here and leave the input text as typed.
		var propertyIds = new List<long>();
		try
		{
			propertyIds = ExtractFromCsv(_propertyIdCsv);
		}
		catch (Exception ex)
		{
			Snackbar.Add("Error parsing property Id CSV " + ex.Message, Severity.Error);
			return;
		}
		
		// Reset before checking so ids from an earlier run cannot leak into this delete.
		_existPropertyIds = new List<long>();

		// Existence is checked one id at a time, awaiting each call in order; ids the service
		// reports as missing are silently dropped.
		foreach (var propertyId in propertyIds)
		{
			var exists = await SystemService.CheckPropertyExist(propertyId);
			if (exists)
			{
				_existPropertyIds.Add(propertyId);
			}
		}

		// With no existing ids the dialog stays closed; otherwise it opens with only the confirmed
		// ids, e.g. "4,5,6" where 5 is missing leaves [4, 6].
		if (_existPropertyIds.Count == 0)
		{
			Snackbar.Add("Properties doesn't exist", Severity.Error);
			_existPropertyIds = new List<long>();
		}
		else
		{
			_isDeletePropertiesDialogVisible = true;
		}

		// Cleared after a successful parse whether or not any property exists, so the field is
		// empty once the dialog opens.
		_propertyIdCsv = "";
	}

	/// <summary>
	/// Runs from the confirmation dialog and sends the stored _existPropertyIds; a false result
	/// shows no message here.
	/// </summary>
	private async Task DeleteProperties()
	{
		var deleted = await SystemService.DeleteProperties(_existPropertyIds);

		if (deleted)
		{
			Snackbar.Add("Properties Deleted", Severity.Success);
		}

		// The stored ids are cleared whatever the result, so a later confirmation cannot resend
		// them.
		_existPropertyIds = new List<long>();
	}

	/// <summary>
	/// Splits on commas, parses each part as long and removes duplicates keeping first-seen order:
	/// "3, 1,3" gives [3, 1], since long.Parse accepts surrounding spaces. Invalid or empty parts
	/// throw, which the caller catches.
	/// </summary>
	private static List<long> ExtractFromCsv(string propertyIdCsv)
	{
		return propertyIdCsv.Split(',')
			.Select(long.Parse)
			.Distinct()
			.ToList();
	}

	/// <summary>
	/// Sends the weekly report email for the given user id, passing the logged-in admin's id as the
	/// second argument, and shows a success snackbar only when the service returns true.
	/// </summary>
	private async Task SendWeeklyVisitorReportsForUser(long userId)
	{
		bool success;

		// The finally block re-enables the button even if the service throws; an exception still
		// propagates after that, and no snackbar is shown.
		try
		{
			_isSendReportsButtonDisabled = true;
			success = await ReportService.SendWeeklyReportsForUser(userId, _loggedInUser.UserId);
		}
		finally
		{
			_isSendReportsButtonDisabled = false;
		}

		if (success)
		{
			Snackbar.Add(Resource.EmailSent, Severity.Success);
		}
	}
}
