/*
 * Shows tasks as a paged, sortable table in a Blazor component whose markup is built by hand in a
 * render tree, with header actions for a report download, a task-template dropdown and task
 * creation. StandardTable calls LoadPageData for each page; that method builds the query from
 * TaskService.GetTasksFilter plus the table's sort label, and filter edits arrive through
 * FilterTasks, which reloads the table. Template delete, task delete and archive all follow the
 * same order: an open method stores the target item and shows a dialog, and the dialog's confirm
 * callback then acts on that stored item. Status changes are written to the row first and rolled
 * back if the service returns null. OnInitializedAsync loads the user, the filter options and the
 * templates shown in the dropdown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Dropdowns;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Services.Tasks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Interfaces;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Enums;
using Portable.Dtos.Extensions;
using Portable.Dtos.Tasks;
using BasicUserProfileDto = Portable.Dtos.User.BasicUserProfileDto;
using TasksFilterDto = Portable.Dtos.Tasks.TasksFilterDto;
using UserInfoDto = Portable.Dtos.User.UserInfoDto;
using UserProfileDto = Portable.Dtos.User.UserProfileDto;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;
using BriroBex.Portable.Common.Constants;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Tasks;

public class TaskListView : ComponentBase
{
    /// <summary>
    /// Rows per page, passed to the table's PageSize parameter.
    /// </summary>
    private const int PageSize = 20;
    /// <summary>
    /// Above this many assignees, the avatar group limits how many avatars it shows (passed as
    /// MaxAvatarsToDisplay).
    /// </summary>
    private const int MaxAvatarsToDisplay = 5;

    /// <summary>
    /// Injected services are set by the framework before OnInitializedAsync; the null! initialisers
    /// only silence nullable warnings.
    /// </summary>
    [Inject] private IReportService ReportService { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private ITaskTemplatesService TaskTemplatesService { get; set; } = null!;
    [Inject] private ITaskService TaskService { get; set; } = null!;


    /// <summary>
    /// Items of the page LoadPageData loaded last; deletes remove rows from it by reference.
    /// </summary>
    private List<TaskSummaryDto> _filteredTaskDtos = new List<TaskSummaryDto>();
    /// <summary>
    /// Starts true so the pager is disabled until the first page has loaded.
    /// </summary>
    private bool _disableTableActions = true;
    private bool _downloadTaskReportDialogVisible;

    /// <summary>
    /// Null until OnInitializedAsync finishes, so render code reads it with ?. where it can run
    /// before that.
    /// </summary>
    private UserInfoDto? _user;
    /// <summary>
    /// Drives the table's Loading flag and the download button's disabled state; LoadPageData
    /// clears it before a fetch and sets it after.
    /// </summary>
    private bool _tasksLoaded;

    /// <summary>
    /// Assigned by the component reference capture in BuildRenderTree, so it is only usable after
    /// the first render.
    /// </summary>
    private StandardTable<TaskSummaryDto> _tableRef = null!;
    /// <summary>
    /// Choices offered by the TasksFilter component, loaded once at initialisation.
    /// </summary>
    private TaskFilterOptionsDto _filterOptions = new TaskFilterOptionsDto();
    /// <summary>
    /// Current filter; LoadPageData replaces it with the service's filter on every page load and it
    /// is also passed to the report dialog.
    /// </summary>
    private TasksFilterModel _filter = new TasksFilterModel();

    /// <summary>
    /// Templates of the user's active company plus those with no company, sorted by name.
    /// </summary>
    private List<TaskTemplateDto> _templates = new List<TaskTemplateDto>();
    /// <summary>
    /// Template picked for deletion; the confirm dialog's callback reads it, so it must be set
    /// before that dialog is shown.
    /// </summary>
    private TaskTemplateDto? _templateForDelete = null;
    private bool _templateDropdownOpen;
    private bool _deleteTemplateVisible;
    private bool _deleteTemplateLoading = false;

    /// <summary>
    /// Task picked for deletion, set by OpenDeleteTaskConfirmation and read by the DeleteTaskDialog
    /// callback.
    /// </summary>
    private TaskSummaryDto? _taskForDelete;
    private bool _deleteTaskVisible = false;
    private bool _deleteTaskLoading = false;

    /// <summary>
    /// Task picked for archiving, set by OpenArchiveTaskDialog and read by the ArchiveTaskDialog
    /// callback.
    /// </summary>
    private TaskSummaryDto? _taskForArchive;
    private bool _archiveTaskVisible = false;
    private bool _archiveTaskLoading = false;
    /// <summary>
    /// Id of the most recent status change that moved a task out of the filtered statuses; used in
    /// UpdateTaskStatus to tell whether a later change happened during its one-second wait.
    /// </summary>
    private long _lastChangedTaskId;

    /// <summary>
    /// Runs once before the first render completes its data, loading the user, filter options and
    /// templates in that order; the user must come first because the template filter reads its
    /// ActiveCompanyId.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        _user = await UserService.GetLoggedInUserAsync(forceRefresh: false);
        _filterOptions = await TaskService.GetTasksFilterOptions();

        var templates = await TaskTemplatesService.GetTaskTemplates();

        // The || short-circuits, so _user is dereferenced only for templates that have a
        // CompanyId; a template with CompanyId 7 is kept only when the active company is 7, and a
        // template with none is always kept.
        _templates = templates
            .Where(t => t.CompanyId == null || t.CompanyId == _user!.ActiveCompanyId)
            .OrderBy(t => t.Name)
            .ToList();
    }

    /// <summary>
    /// Pending rows use the darker Base600 colour; every other status, including Archived, gets the
    /// lighter Base300.
    /// </summary>
    private FontColor RowFontColorForStatus(TaskStatus status)
    {
        return status == TaskStatus.Pending ? FontColor.Base600 : FontColor.Base300;
    }


    /// <summary>
    /// Non-pending text is struck through; pending text gets no extra style.
    /// </summary>
    private string RowTextStyleForStatus(TaskStatus status)
    {
        return status == TaskStatus.Pending ? string.Empty : "text-decoration: line-through;";
    }

    /// <summary>
    /// Passed to the table as RowClassFunc; adds is-task-completed to every row whose status is not
    /// Pending.
    /// </summary>
    private string RowClass(TaskSummaryDto task, int i)
    {
        return new CssBuilder()
            .AddClass("is-task-completed", task.Status != TaskStatus.Pending)
            .Build();
    }

    /// <summary>
    /// Called from a template's Delete menu item; stores the template for the dialog callback and
    /// shows the confirmation.
    /// </summary>
    private void OpenDeleteTemplateConfirmation(TaskTemplateDto template)
    {
        _templateForDelete = template;
        _deleteTemplateVisible = true;
        // The delete entry lives inside the template dropdown, so the dropdown is closed as the
        // dialog opens.
        _templateDropdownOpen = false;
    }

    /// <summary>
    /// Confirm handler of the template delete dialog; on success the template leaves the dropdown
    /// list and a success snackbar shows, otherwise an error snackbar shows.
    /// </summary>
    private async Task DeleteTemplate(TaskTemplateDto template)
    {
        // A template without an Id has nothing to delete on the server, so it returns before the
        // loading flag is set.
        if (!template.Id.HasValue)
            return;

        _deleteTemplateLoading = true;

        // The service reports success as a bool; the component re-renders after this handler
        // because its EventCallback targets this component.
        var success = await TaskTemplatesService.DeleteTaskTemplate(template.Id.Value);
        if (success)
        {
            // Removal is by reference, which works because the dialog passes the same instance
            // held in _templates.
            _templates.Remove(template);
            Snackbar.Add(Resource.Removed, Severity.Success);
        }
        else
        {
            Snackbar.Add(Resource.DeletionFailed, Severity.Error);
        }

        // Reset on both outcomes so the dialog's spinner stops either way.
        _deleteTemplateLoading = false;
    }

    /// <summary>
    /// Called from a row's Remove menu item, which only appears when task.CanDelete is true.
    /// </summary>
    private void OpenDeleteTaskConfirmation(TaskSummaryDto task)
    {
        _taskForDelete = task;
        _deleteTaskVisible = true;
    }

    /// <summary>
    /// Confirm handler of DeleteTaskDialog; deletes on the server by id and updates the current
    /// page locally without reloading it.
    /// </summary>
    private async Task DeleteTask(TaskSummaryDto task)
    {
        _deleteTaskLoading = true;

        var success = await TaskService.DeleteTask(task.Id);
        if (success)
        {
            // Removes the stored task by reference from the current page; on failure the row stays
            // and an error snackbar shows.
            _filteredTaskDtos.Remove(_taskForDelete!);
            Snackbar.Add(Resource.Removed, Severity.Success);
        }
        else
        {
            Snackbar.Add(Resource.DeletionFailed, Severity.Error);
        }

        _deleteTaskLoading = false;
    }

    /// <summary>
    /// Archived tasks are unarchived straight away with no dialog; any other status opens the
    /// archive confirmation first.
    /// </summary>
    private async Task OpenArchiveTaskDialog(TaskSummaryDto task)
    {
        _taskForArchive = task;
        if (_taskForArchive!.Status == TaskStatus.Archived)
        {
            await ArchiveOrUnarchiveTask(_taskForArchive);
        }
        else
        {
            _archiveTaskVisible = true;
        }
    }

    /// <summary>
    /// Toggles between Archived and Pending, so unarchiving always makes a task Pending whatever
    /// its status was before archiving.
    /// </summary>
    private async Task ArchiveOrUnarchiveTask(TaskSummaryDto task)
    {
        _archiveTaskLoading = true;

        // Example: a Completed task becomes Archived; an Archived task becomes Pending.
        await UpdateTaskStatus(task, task.Status == TaskStatus.Archived ? TaskStatus.Pending : TaskStatus.Archived);

        _archiveTaskLoading = false;
    }

    /// <summary>
    /// Supplied to StandardTable as its GetServerData delegate; skip and take come from the pager,
    /// sortLabel from the active MudTableSortLabel.
    /// </summary>
    private async Task<IBatch<TaskSummaryDto>> LoadPageData(int skip, int take, SortDirection sortDirection, string sortLabel)
    {
        _tasksLoaded = false;
        // Re-renders on the component's dispatcher so the table shows its loading state and the
        // download button disables during the fetch.
        await InvokeAsync(StateHasChanged);

        // The query is always rebuilt from the service's stored filter, not from the previous
        // value of _filter.
        _filter = TaskService.GetTasksFilter();
        // sortLabel is the column name produced by SortLabel, so Enum.Parse turns it back into the
        // enum; an empty or unknown label makes Enum.Parse throw.
        _filter.SortDto = new TaskSortDto
        {
            Column = Enum.Parse<TasksSortColumn>(sortLabel),
            Descending = sortDirection == SortDirection.Descending
        };

        // Paging is added to the DTO only, not to the filter model; for page 3 the table would
        // pass skip 40 and take 20.
        TasksFilterDto filter = _filter.ToDto();
        filter.Skip = skip;
        filter.Take = take;

        // The whole batch is handed back to the table, which uses it for rows and paging; the
        // items are also kept for local edits.
        var page = await TaskService.GetTasks(filter);
        _filteredTaskDtos = page.Items;

        // Called after the fetch so the applied filters follow the filter that produced this page.
        _filter.UpdateAppliedFilters();

        _tasksLoaded = true;
        _disableTableActions = false;
        // Second re-render clears the loading state and enables the pager.
        await InvokeAsync(StateHasChanged);

        return page;
    }

    /// <summary>
    /// A task is overdue once its due moment, in local time, is at or before midnight starting
    /// today; a task with no due date never is.
    /// </summary>
    private bool IsOverdue(DateTime? dueDateUtc)
    {
        if (dueDateUtc == null)
            return false;

        // Example: due today at 09:00 local is later than today's midnight, so not overdue; due
        // yesterday at 18:00 is earlier, so overdue.
        return ((DateTime)dueDateUtc).ToLocalTime() <= DateTime.Today;
    }

    /// <summary>
    /// Callback of the TasksFilter component; stores the new filter and asks the table to fetch
    /// again, which runs LoadPageData.
    /// </summary>
    private async Task FilterTasks(TasksFilterModel filter)
    {
        _filter = filter;
        // Needs _tableRef, so it only works after the table has rendered once.
        await _tableRef.ReloadServerData();
        // Runs after the reload, by which point LoadPageData has set _filter to the service's
        // filter.
        _filter.UpdateAppliedFilters();
    }

    /// <summary>
    /// Called by the row's status toggle and by the archive flow; updates the row first so the UI
    /// changes before the server answers.
    /// </summary>
    private async Task UpdateTaskStatus(TaskSummaryDto task, TaskStatus newStatus)
    {
        // Choosing the current status again does nothing and makes no server call.
        if (task.Status == newStatus)
            return;

        var originalStatus = task.Status;
        // The change is written to the shared row object before the call; originalStatus allows it
        // to be undone.
        task.Status = newStatus;
        var updatedTask = await TaskService.UpdateTaskStatus(task.Id, newStatus);
        if (updatedTask is not null)
        {
            // An empty Statuses list means no status filter, so the row still belongs on the page;
            // otherwise a status outside the list means the row no longer matches and the page
            // must be reloaded.
            if (_filter.Statuses.Any() && !_filter.Statuses.Contains(newStatus))
            {
                _lastChangedTaskId = task.Id;
                // Waits one second before the snackbar and reload, so the changed row stays on
                // screen for that second.
                await Task.Delay(1000);
                Snackbar.Add(Resource.TaskStatusSaved, Severity.Success);
                // If another task changed status during the wait, that later call owns the reload
                // and this one stops; example: tasks 4 then 9 toggled within a second, so only the
                // call for 9 reloads.
                if (_lastChangedTaskId != task.Id) return;
                await _tableRef.ReloadServerData();
            }
            else
            {
                Snackbar.Add(Resource.TaskStatusSaved, Severity.Success);
            }
        }
        else
        {
            // A null result counts as failure: the row goes back to its old status and no snackbar
            // is shown.
            task.Status = originalStatus;
        }
    }

    /// <summary>
    /// Builds the page by hand; sequence numbers are fixed literals so Blazor can match frames
    /// between renders, and each one must stay unique within its method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The paywall shows only when the flag is explicitly false; while _user is still null the
        // comparison is false and nothing is added, and the page below is rendered in both cases.
        if (_user?.ActiveCompanyHasTasksOnWebEnabled == false)
        {
            builder.OpenComponent<PaywallPopup>(0);
            builder.AddComponentParameter(1, "Header", Resource.PaywallPropertyCompleteHeader);
            builder.AddComponentParameter(2, "BodyText", Resource.PaywallPropertyCompleteBody);
            builder.AddComponentParameter(3, "ButtonText", Resource.FindOutMore);
            builder.AddComponentParameter(4, "Href", MarketingWebsiteUrls.Pricing);
            builder.CloseComponent();
        }

        // The paywall block takes numbers 0 to 4 even when skipped, which keeps the numbers after
        // it the same on every render.
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "pa-4 pa-lg-8 d-flex flex-column gap-5");

        builder.OpenComponent<PageHeader>(7);
        builder.AddComponentParameter(8, "Header", Resource.TasksHeader);
        builder.AddComponentParameter(9, "ShowDivider", false);
        builder.AddAttribute(10, "HeaderActions", (RenderFragment)RenderHeaderActions);
        builder.CloseComponent();

        builder.OpenComponent<TasksFilter>(11);
        builder.AddComponentParameter(12, "Filter", _filter);
        // Filter edits come back through FilterTasks, which reloads the table.
        builder.AddComponentParameter(13, "FilterChanged", EventCallback.Factory.Create<TasksFilterModel>(this, FilterTasks));
        builder.AddComponentParameter(14, "FilterOptions", _filterOptions);
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "style", "flex: 1;overflow: hidden; min-height: 400px;");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "tasks-table-wrapper");

        // Everything the table shows comes from LoadPageData; this component never sets rows
        // directly.
        builder.OpenComponent<StandardTable<TaskSummaryDto>>(19);
        builder.AddComponentParameter(20, "GetServerData", new StandardTable<TaskSummaryDto>.GetBatch(LoadPageData));
        builder.AddComponentParameter(21, "Hover", true);
        builder.AddComponentParameter(22, "TableClass", "table-content");
        builder.AddComponentParameter(23, "PageSize", PageSize);
        // Loading and PagerDisabled follow the flags LoadPageData sets around each fetch.
        builder.AddComponentParameter(24, "Loading", !_tasksLoaded);
        builder.AddComponentParameter(25, "PagerDisabled", _disableTableActions);
        // Clicking anywhere on a row opens that task's edit page, the same target as the row
        // menu's Edit item.
        builder.AddComponentParameter(26, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<TaskSummaryDto>>(this,
            args => NavigationManager.NavigateTo(PageUrls.Tasks.Edit(args.Item!.Id, null, false))));
        builder.AddComponentParameter(27, "ScrollTable", true);
        builder.AddComponentParameter(28, "FirstColumnFixed", true);
        builder.AddComponentParameter(29, "Style", "height: 100%;");
        builder.AddComponentParameter(30, "RowClassFunc", new Func<TaskSummaryDto, int, string>(RowClass));
        builder.AddAttribute(31, "DataEmptyStateContent", (RenderFragment)RenderEmptyState);
        builder.AddAttribute(32, "HeaderContent", (RenderFragment)RenderTableHeader);
        builder.AddAttribute(33, "RowTemplate", (RenderFragment<TaskSummaryDto>)RenderTaskRow);
        // Stores the rendered table instance for FilterTasks and UpdateTaskStatus, which call
        // ReloadServerData on it.
        builder.AddComponentReferenceCapture(34, table => _tableRef = (StandardTable<TaskSummaryDto>)table);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<ConfirmActionDialog>(35);
        // Reads _templateForDelete at click time, so it acts on whichever template was stored when
        // the dialog opened.
        builder.AddComponentParameter(36, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTemplate(_templateForDelete!)));
        builder.AddComponentParameter(37, "Heading", string.Format(Resource.DeleteDialogHeader, Resource.TaskTemplate.ToLower()));
        builder.AddComponentParameter(38, "Subheading", string.Format(Resource.ConfirmDeleteSubHeading, Resource.TaskTemplate.ToLower()));
        builder.AddComponentParameter(39, "Loading", _deleteTemplateLoading);
        builder.AddComponentParameter(40, "IsVisible", _deleteTemplateVisible);
        builder.AddComponentParameter(41, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _deleteTemplateVisible = visible));
        builder.CloseComponent();

        builder.OpenComponent<DeleteTaskDialog>(42);
        // Like the template dialog, this callback acts on the task stored by
        // OpenDeleteTaskConfirmation.
        builder.AddComponentParameter(43, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => DeleteTask(_taskForDelete!)));
        builder.AddComponentParameter(44, "IsVisible", _deleteTaskVisible);
        builder.AddComponentParameter(45, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _deleteTaskVisible = visible));
        builder.AddComponentParameter(46, "DeleteTaskLoading", _deleteTaskLoading);
        builder.AddComponentParameter(47, "DeleteTaskLoadingChanged", EventCallback.Factory.Create<bool>(this, loading => _deleteTaskLoading = loading));
        builder.CloseComponent();

        builder.OpenComponent<ArchiveTaskDialog>(48);
        // Confirming archives the stored task; unarchiving bypasses this dialog in
        // OpenArchiveTaskDialog.
        builder.AddComponentParameter(49, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => ArchiveOrUnarchiveTask(_taskForArchive!)));
        builder.AddComponentParameter(50, "IsVisible", _archiveTaskVisible);
        builder.AddComponentParameter(51, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _archiveTaskVisible = visible));
        builder.AddComponentParameter(52, "ArchiveTaskLoading", _archiveTaskLoading);
        builder.AddComponentParameter(53, "ArchiveTaskLoadingChanged", EventCallback.Factory.Create<bool>(this, loading => _archiveTaskLoading = loading));
        builder.CloseComponent();

        builder.OpenComponent<DownloadTaskReportDialog>(54);
        // The report dialog gets the same filter model as the table, so the report reflects the
        // current filters.
        builder.AddComponentParameter(55, "TasksFilterModel", _filter);
        builder.AddComponentParameter(56, "IsVisible", _downloadTaskReportDialogVisible);
        builder.AddComponentParameter(57, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _downloadTaskReportDialogVisible = visible));
        builder.CloseComponent();
    }

    /// <summary>
    /// Header buttons: download report, template dropdown and new task, in that order.
    /// </summary>
    private void RenderHeaderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-3 flex-wrap");

        builder.OpenComponent<BrirobexButton>(2);
        builder.AddComponentParameter(3, "Type", ButtonType.TertiaryText);
        builder.AddComponentParameter(4, "StartIcon", "icon-download-01");
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => _downloadTaskReportDialogVisible = true));
        // Disabled while a page is loading and when the active company has web tasks explicitly
        // turned off.
        builder.AddComponentParameter(6, "Disabled", !_tasksLoaded || _user?.ActiveCompanyHasTasksOnWebEnabled == false);
        builder.AddComponentParameter(7, "Size", ButtonSize.Md);
        builder.AddAttribute(8, "ChildContent", TextContent(Resource.DownloadReport));
        builder.CloseComponent();

        // The dropdown's open state is bound to _templateDropdownOpen so the activator and
        // OpenDeleteTemplateConfirmation can both change it.
        builder.OpenComponent<CommandMenuDropdown>(9);
        builder.AddComponentParameter(10, "AnchorOrigin", Origin.BottomRight);
        builder.AddComponentParameter(11, "TransformOrigin", Origin.TopRight);
        builder.AddComponentParameter(12, "ListStyle", "min-width: 280px;max-width: 280px;overflow-wrap: break-word;");
        builder.AddComponentParameter(13, "IsOpen", _templateDropdownOpen);
        builder.AddComponentParameter(14, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, open => _templateDropdownOpen = open));
        builder.AddAttribute(15, "Activator", (RenderFragment)RenderTemplateDropdownActivator);
        builder.AddAttribute(16, "MenuItems", (RenderFragment)RenderTemplateMenuItems);
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(17);
        // A null template id opens the blank create-task page.
        builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.Tasks.Create(null))));
        builder.AddComponentParameter(19, "Size", ButtonSize.Md);
        builder.AddComponentParameter(20, "StartIcon", "icon-plus");
        builder.AddAttribute(21, "ChildContent", TextContent(Resource.NewTask));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Button that opens the template dropdown; its extra CSS class reflects whether the dropdown
    /// is open.
    /// </summary>
    private void RenderTemplateDropdownActivator(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexButton>(0);
        builder.AddComponentParameter(1, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _templateDropdownOpen = true));
        builder.AddComponentParameter(3, "Size", ButtonSize.Md);
        builder.AddComponentParameter(4, "EndIcon", "icon-chevron-down");
        // Produces a trailing space when closed, e.g. "template-dropdown-button ".
        builder.AddComponentParameter(5, "Class", "template-dropdown-button " + (_templateDropdownOpen ? "template-dropdown-open" : ""));
        builder.AddAttribute(6, "ChildContent", TextContent(Resource.Template));
        builder.CloseComponent();
    }

    /// <summary>
    /// One item per template, then a divider only when at least one template exists, then a fixed
    /// create-template entry.
    /// </summary>
    private void RenderTemplateMenuItems(RenderTreeBuilder builder)
    {
        // Sequence numbers 0 to 3 repeat on each pass, which Blazor allows for content emitted in
        // a loop.
        foreach (var template in _templates)
        {
            builder.OpenComponent<CommandMenuItem>(0);
            // The foreach variable is fresh for each pass, so each item navigates to its own
            // template's create page.
            builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.Tasks.Create(template.Id))));
            builder.AddAttribute(2, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<BrirobexText>(0);
                content.AddComponentParameter(1, "Class", "pl-5");
                content.AddComponentParameter(2, "Size", FontSize.TextXs);
                content.AddAttribute(3, "ChildContent", TextContent(template.Name));
                content.CloseComponent();
            }));
            builder.AddAttribute(3, "Actions", (RenderFragment)(actions => RenderTemplateActions(actions, template)));
            builder.CloseComponent();
        }

        // With no templates, the create-template entry appears alone with no divider above it.
        if (_templates.Any())
        {
            builder.OpenComponent<CommandMenuDivider>(4);
            builder.CloseComponent();
        }

        builder.OpenComponent<CommandMenuItem>(5);
        builder.AddComponentParameter(6, "Icon", "icon-plus");
        builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.CreateTaskTemplate())));
        builder.AddComponentParameter(8, "Style", "color: var(--web-emerald-700)");
        builder.AddAttribute(9, "ChildContent", TextContent(Resource.CreateTemplate));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds an edit/delete menu to a template entry only for a company admin or the template's
    /// creator; it dereferences _user, so it needs the user loaded.
    /// </summary>
    private void RenderTemplateActions(RenderTreeBuilder builder, TaskTemplateDto template)
    {
        // Other users see the template name with no actions.
        if (_user!.IsCompanyAdmin || _user.UserId == template.CreatorId)
        {
            builder.OpenComponent<BrirobexMenu>(0);
            builder.AddComponentParameter(1, "Size", Size.Small);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<BrirobexMenuItem>(0);
                items.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.EditTaskTemplate(template.Id))));
                items.AddComponentParameter(2, "Icon", "icon-edit-05");
                items.AddAttribute(3, "ChildContent", TextContent(Resource.Edit));
                items.CloseComponent();

                items.OpenComponent<BrirobexMenuItem>(4);
                items.AddComponentParameter(5, "Destructive", true);
                items.AddComponentParameter(6, "Icon", "icon-trash-01");
                items.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDeleteTemplateConfirmation(template)));
                items.AddAttribute(8, "ChildContent", TextContent(Resource.Delete));
                items.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Shown by the table when a page comes back with no items.
    /// </summary>
    private void RenderEmptyState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        builder.AddComponentParameter(1, "Heading", Resource.NoResultsFound);
        builder.AddAttribute(2, "Icon", (RenderFragment)(icon =>
        {
            icon.OpenComponent<IconCircle>(0);
            icon.AddComponentParameter(1, "Icon", "icon-search-sm");
            icon.AddComponentParameter(2, "Size", 104);
            icon.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Column headers must match the cell order in RenderTaskRow; four columns sort through
    /// SortLabel.
    /// </summary>
    private void RenderTableHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", SortLabel(TasksSortColumn.Title, Resource.TaskHeader));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(2);
        // Only the status column sets InitialDirection, making ascending status the table's
        // starting sort.
        builder.AddAttribute(3, "ChildContent", SortLabel(TasksSortColumn.Status, Resource.Status, SortDirection.Ascending));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(4);
        builder.AddComponentParameter(5, "Style", "white-space: nowrap");
        builder.AddAttribute(6, "ChildContent", SortLabel(TasksSortColumn.DueDate, Resource.DueDate));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(7);
        builder.AddAttribute(8, "ChildContent", SortLabel(TasksSortColumn.Property, Resource.Property));
        builder.CloseComponent();

        // Assignee is a plain header with no sort label, so it cannot be sorted.
        builder.OpenComponent<MudTh>(9);
        builder.AddAttribute(10, "ChildContent", TextContent(Resource.Assignee));
        builder.CloseComponent();

        // Empty header over the row actions column.
        builder.OpenComponent<MudTh>(11);
        builder.CloseComponent();
    }

    /// <summary>
    /// Row template passed to the table; returns a fragment per task with six cells in header
    /// order.
    /// </summary>
    private RenderFragment RenderTaskRow(TaskSummaryDto task) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "Class", "title");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(0, "div");
            cell.AddAttribute(1, "class", "d-flex gap-3");
            if (task.IsRecurring)
            {
                cell.OpenComponent<MudIcon>(2);
                cell.AddComponentParameter(3, "Icon", "icon-repeat-01");
                cell.AddComponentParameter(4, "Class", "icon-repeat");
                cell.CloseComponent();
            }
            // Sequence 5 follows the icon's 2 to 4; AddStatusText wraps its frames in a region so
            // its own numbers do not clash with these.
            AddStatusText(cell, 5, task.Status, task.Title);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<TaskStatusToggle>(0);
            cell.AddComponentParameter(1, "Status", task.Status);
            // Toggle changes go through UpdateTaskStatus, which handles the optimistic update and
            // any reload.
            cell.AddComponentParameter(2, "StatusChanged", EventCallback.Factory.Create<TaskStatus>(this, status => UpdateTaskStatus(task, status)));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(5);
        // Adds time-overdue to the due-date cell per IsOverdue; a task without a due date gets an
        // empty class and empty text.
        builder.AddComponentParameter(6, "Class", IsOverdue(task.DueDateUtc) ? "time-overdue" : "");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(cell =>
            AddStatusText(cell, 0, task.Status, task.DueDateUtc?.ToLocalDateString(), FontSize.TextSm, " white-space: nowrap;")));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(8);
        builder.AddComponentParameter(9, "Class", "property");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(cell =>
            AddStatusText(cell, 0, task.Status, task.Property?.Name)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(11);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(cell => RenderAssignees(cell, task)));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(13);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(cell => RenderTaskActions(cell, task)));
        builder.CloseComponent();
    };

    /// <summary>
    /// Renders nothing when there are no assignees, one avatar with the name for one, and an avatar
    /// group for two or more.
    /// </summary>
    private void RenderAssignees(RenderTreeBuilder builder, TaskSummaryDto task)
    {
        if (!task.Assignees.Any())
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-2 align-center");

        // With exactly one item, SingleOrDefault returns that item.
        if (task.Assignees.Count == 1)
        {
            var assignee = task.Assignees.SingleOrDefault();

            builder.OpenComponent<UserAvatar>(2);
            builder.AddComponentParameter(3, "Name", assignee?.FullName());
            builder.AddComponentParameter(4, "ImageUri", assignee?.ProfileImage?.Uri);
            builder.CloseComponent();

            AddStatusText(builder, 5, task.Status, assignee?.FullName(), FontSize.TextSm);
        }
        else
        {
            // The group limits how many avatars it shows to MaxAvatarsToDisplay; names are not
            // printed in this case.
            builder.OpenComponent<UserAvatarGroup>(6);
            builder.AddComponentParameter(7, "MaxAvatarsToDisplay", MaxAvatarsToDisplay);
            builder.AddComponentParameter(8, "Users", task.Assignees.Select(a => a.ToModel()).ToList());
            builder.AddComponentParameter(9, "AvatarSize", Size.Medium);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Row menu with Edit, Archive or Unarchive, and Remove; Remove only when the task reports
    /// CanDelete.
    /// </summary>
    private void RenderTaskActions(RenderTreeBuilder builder, TaskSummaryDto task)
    {
        builder.OpenComponent<BrirobexMenu>(0);
        builder.AddComponentParameter(1, "TransformOrigin", Origin.TopRight);
        builder.AddComponentParameter(2, "AnchorOrigin", Origin.BottomRight);
        builder.AddComponentParameter(3, "Class", "justify-end");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(items =>
        {
            items.OpenComponent<BrirobexMenuItem>(0);
            items.AddComponentParameter(1, "Icon", "icon-edit-05");
            items.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.Tasks.Edit(task.Id, null, false))));
            items.AddAttribute(3, "ChildContent", MenuText(Resource.Edit));
            items.CloseComponent();

            items.OpenComponent<BrirobexMenuItem>(4);
            items.AddComponentParameter(5, "Icon", "icon-archive");
            items.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenArchiveTaskDialog(task)));
            // The label follows the current status, matching the toggle done by
            // ArchiveOrUnarchiveTask.
            items.AddAttribute(7, "ChildContent", MenuText(task.Status == TaskStatus.Archived ? Resource.Unarchive : Resource.Archive));
            items.CloseComponent();

            if (task.CanDelete)
            {
                items.OpenComponent<BrirobexMenuItem>(8);
                items.AddComponentParameter(9, "Destructive", true);
                items.AddComponentParameter(10, "Icon", "icon-trash-01");
                items.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDeleteTaskConfirmation(task)));
                items.AddAttribute(12, "ChildContent", MenuText(Resource.Remove));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shared text cell whose colour and strike-through depend on the task's status, so every text
    /// in a row reads as done or pending together.
    /// </summary>
    private void AddStatusText(RenderTreeBuilder builder, int sequence, TaskStatus status, string? text, FontSize? size = null, string? extraStyle = null)
    {
        // The region scopes the inner sequence numbers 0 to 4 under the caller's sequence number,
        // so the helper can be called from any spot in a builder.
        builder.OpenRegion(sequence);
        builder.OpenComponent<BrirobexText>(0);
        // Size is set only when given, otherwise BrirobexText uses its own default.
        if (size.HasValue)
            builder.AddComponentParameter(1, "Size", size.Value);
        builder.AddComponentParameter(2, "Color", (FontColor?)RowFontColorForStatus(status));
        // extraStyle is appended with no separator, so it must carry its own leading space; for a
        // done task, " white-space: nowrap;" gives "text-decoration: line-through; white-space:
        // nowrap;".
        builder.AddComponentParameter(3, "Style", RowTextStyleForStatus(status) + extraStyle);
        builder.AddAttribute(4, "ChildContent", TextContent(text));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Sort header whose label is the enum name, the value LoadPageData parses back into
    /// TasksSortColumn.
    /// </summary>
    private static RenderFragment SortLabel(TasksSortColumn column, string text, SortDirection? initialDirection = null) => builder =>
    {
        builder.OpenComponent<MudTableSortLabel<TaskSummaryDto>>(0);
        // Renaming an enum member changes this label and the parsed value together.
        builder.AddComponentParameter(1, "SortLabel", column.ToString());
        if (initialDirection.HasValue)
            builder.AddComponentParameter(2, "InitialDirection", initialDirection.Value);
        builder.AddAttribute(3, "ChildContent", TextContent(text));
        builder.CloseComponent();
    };

    /// <summary>
    /// Wraps menu item text in MudText.
    /// </summary>
    private static RenderFragment MenuText(string text) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", TextContent(text));
        builder.CloseComponent();
    };

    /// <summary>
    /// Plain text fragment used by every label; the text may be null, as for a task with no due
    /// date or property.
    /// </summary>
    private static RenderFragment TextContent(string? text) => builder => builder.AddContent(0, text);
}
