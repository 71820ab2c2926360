/*
 * Renders a dashboard card holding a paged, sortable table of pending tasks, plus delete and
 * archive confirmation dialogs, all built by hand with RenderTreeBuilder. The table pulls its rows
 * through LoadPageData, which forces the filter to Pending, applies the chosen sort column and
 * asks ITaskService for one batch. Row cells and each row's menu send user actions into
 * UpdateTaskStatus, the archive flow or the delete flow. The menu sets shared fields such as
 * _taskForDelete and _archiveTaskDialogVisible, and the dialog callbacks read them. The widget
 * subscribes to the dashboard service's refresh event when initialized, reloads the table whenever
 * it fires, and unsubscribes on Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Tasks;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Interfaces;
using Portable.Dtos.Enums;
using Portable.Dtos.Tasks;
using Task = System.Threading.Tasks.Task;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Dashboard;

/// <summary>
/// Implements IDisposable so the refresh handler added in OnInitialized can be removed when Blazor
/// disposes the component.
/// </summary>
public class TasksWidget : ComponentBase, IDisposable
{
    [Inject]
    private IDashboardService DashboardService { get; set; } = null!;

    [Inject]
    private ITaskService TaskService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    /// <summary>
    /// When true, which is the default, LoadPageData overwrites the batch total with the requested
    /// page size, so the table is told that only one page of rows exists.
    /// </summary>
    [Parameter]
    public bool OnlyDisplayFirstBatch { get; set; } = true;

    /// <summary>
    /// Starts true so the table shows its loading state until the first LoadPageData call finishes
    /// and clears it.
    /// </summary>
    private bool _loading = true;
    /// <summary>
    /// Reused across loads; LoadPageData overwrites Statuses and SortDto on every call, so values
    /// set there earlier never reach the service.
    /// </summary>
    private TasksFilterModel _filter = new();
    /// <summary>
    /// Rows per request; the table receives it as PageSize and passes it back to LoadPageData as
    /// take.
    /// </summary>
    private const int PageSize = 7;
    /// <summary>
    /// Holds the items from the latest batch; DeleteTask removes a deleted task from it.
    /// </summary>
    private List<TaskSummaryDto> _filteredTaskDtos = new();

    /// <summary>
    /// Set by OpenDeleteTaskConfirmation before the dialog becomes visible, and read with a
    /// null-forgiving operator by the dialog's action callback, so the dialog must be opened
    /// through that method.
    /// </summary>
    private TaskSummaryDto? _taskForDelete;
    private bool _deleteTaskDialogVisible;
    private bool _deleteTaskLoading;

    /// <summary>
    /// Set by OpenArchiveTaskDialog and read by the archive dialog's action callback in the same
    /// way as _taskForDelete.
    /// </summary>
    private TaskSummaryDto? _taskForArchive;
    private bool _archiveTaskDialogVisible;
    private bool _archiveTaskLoading;

    /// <summary>
    /// Assigned by the reference capture in BuildTable once the table has rendered; RefreshPage
    /// uses it to trigger a reload.
    /// </summary>
    private StandardTable<TaskSummaryDto> _table = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence number must stay fixed for its source position so Blazor's diffing can
        // match frames between renders; the numbers must be unique but need not be contiguous.
        builder.OpenElement(0, "div");
        builder.OpenComponent<DashboardCard>(2);
        builder.AddComponentParameter(3, "Icon", "icon-check-done-01");
        builder.AddComponentParameter(4, "ActionHref", "Tasks");
        builder.AddComponentParameter(5, "ActionButtonEndIcon", "icon-arrow-right");
        builder.AddComponentParameter(6, "Title", Resource.UpcomingTasks);
        builder.AddComponentParameter(7, "HeaderClass", "mb-3 mt-1 mx-4");
        builder.AddComponentParameter(8, "FooterClass", "mx-4 mb-5");
        builder.AddComponentParameter(9, "HasContentPadding", false);
        // The table is passed as the card's child content through a method group, so BuildTable
        // runs whenever the card renders that content.
        builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildTable);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<DeleteTaskDialog>(128);
        // The lambda reads _taskForDelete when the button is clicked, not when this frame is
        // rendered; because the callback targets this, the widget re-renders after the delete
        // completes.
        builder.AddComponentParameter(129, "OnActionClicked",
            EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => DeleteTask(_taskForDelete!)));
        builder.AddComponentParameter(130, "IsVisible", _deleteTaskDialogVisible);
        // IsVisible and IsVisibleChanged form a two-way binding pair: the dialog reports
        // visibility changes, and this lambda stores them in the field that is passed back on the
        // next render.
        builder.AddComponentParameter(131, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { _deleteTaskDialogVisible = value; }));
        builder.AddComponentParameter(132, "DeleteTaskLoading", _deleteTaskLoading);
        builder.AddComponentParameter(133, "DeleteTaskLoadingChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { _deleteTaskLoading = value; }));
        builder.CloseComponent();

        builder.OpenComponent<ArchiveTaskDialog>(135);
        // The dialog's action always goes through the toggling ArchiveOrUnarchiveTask; since
        // OpenArchiveTaskDialog shows the dialog only for tasks that are not archived, confirming
        // it archives the task.
        builder.AddComponentParameter(136, "OnActionClicked",
            EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => ArchiveOrUnarchiveTask(_taskForArchive!)));
        builder.AddComponentParameter(137, "IsVisible", _archiveTaskDialogVisible);
        builder.AddComponentParameter(138, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { _archiveTaskDialogVisible = value; }));
        builder.AddComponentParameter(139, "ArchiveTaskLoading", _archiveTaskLoading);
        builder.AddComponentParameter(140, "ArchiveTaskLoadingChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { _archiveTaskLoading = value; }));
        builder.CloseComponent();
    }

    private void BuildTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<StandardTable<TaskSummaryDto>>(11);
        builder.AddComponentParameter(12, "Style", "width: 100%;");
        builder.AddComponentParameter(13, "Hover", true);
        // LoadPageData is cast to the table's GetBatch delegate, which is called with skip, take,
        // sort direction and sort label.
        builder.AddComponentParameter(14, "GetServerData", (StandardTable<TaskSummaryDto>.GetBatch)LoadPageData);
        builder.AddComponentParameter(15, "PageSize", PageSize);
        builder.AddComponentParameter(16, "TableClass", "table-content");
        builder.AddComponentParameter(17, "Loading", _loading);
        // Clicking anywhere on a row opens that task's edit page, the same target as the Edit menu
        // item.
        builder.AddComponentParameter(18, "OnRowClick",
            EventCallback.Factory.Create<TableRowClickEventArgs<TaskSummaryDto>>(this,
                (TableRowClickEventArgs<TaskSummaryDto> eventArgs) =>
                    NavigationManager.NavigateTo(PageUrls.Tasks.Edit(eventArgs.Item.Id, null, true))));
        builder.AddComponentParameter(19, "FirstColumnFixed", true);
        builder.AddComponentParameter(20, "IsTableBorderVisible", false);
        // RowClass receives each item and its index; only the item's status affects the result.
        builder.AddComponentParameter(21, "RowClassFunc", (Func<TaskSummaryDto, int, string>)RowClass);
        // Rendered in place of rows when the table has no data to show.
        builder.AddAttribute(22, "DataEmptyStateContent", (RenderFragment)(emptyBuilder =>
        {
            emptyBuilder.OpenComponent<TableEmptyState>(23);
            emptyBuilder.AddComponentParameter(24, "Heading", Resource.YoureUpToDate);
            emptyBuilder.AddAttribute(25, "Icon", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<IconCircle>(26);
                iconBuilder.AddComponentParameter(27, "Icon", "icon-clock-fast-forward");
                iconBuilder.AddComponentParameter(28, "Size", 104);
                iconBuilder.CloseComponent();
            }));
            emptyBuilder.CloseComponent();
        }));
        builder.AddAttribute(29, "HeaderContent", (RenderFragment)BuildHeader);
        builder.AddAttribute(61, "RowTemplate", (RenderFragment<TaskSummaryDto>)BuildRow);
        // Captures the table instance into _table after render.
        builder.AddComponentReferenceCapture(126, value => _table = (StandardTable<TaskSummaryDto>)value);
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTh>(30);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<TaskSummaryDto>>(32);
            // Each SortLabel is the name of a TasksSortColumn member, because LoadPageData turns
            // the label back into that enum with Enum.Parse.
            thBuilder.AddComponentParameter(33, "SortLabel", TasksSortColumn.Title.ToString());
            thBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(35, Resource.TaskHeader)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(37);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<TaskSummaryDto>>(39);
            thBuilder.AddComponentParameter(40, "SortLabel", TasksSortColumn.Status.ToString());
            thBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(42, Resource.Status)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(44);
        builder.AddComponentParameter(45, "Style", "white-space: nowrap");
        builder.AddAttribute(46, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<TaskSummaryDto>>(47);
            thBuilder.AddComponentParameter(48, "SortLabel", TasksSortColumn.DueDate.ToString());
            // Only the due-date column sets an initial direction, which makes ascending due date
            // the default ordering.
            thBuilder.AddComponentParameter(49, "InitialDirection", SortDirection.Ascending);
            thBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(51, Resource.DueDate)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTh>(53);
        builder.AddAttribute(54, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<TaskSummaryDto>>(55);
            thBuilder.AddComponentParameter(56, "SortLabel", TasksSortColumn.Property.ToString());
            thBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(58, Resource.Property)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Empty header cell aligned with the row menu column, so header and body both have five
        // cells.
        builder.OpenComponent<MudTh>(60);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns one fragment per row; its lambdas capture that row's DTO, so each toggle and menu
    /// action works on its own task object.
    /// </summary>
    private RenderFragment BuildRow(TaskSummaryDto context) => builder =>
    {
        builder.OpenComponent<MudTd>(62);
        builder.AddComponentParameter(63, "Class", "title");
        builder.AddAttribute(64, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<BrirobexText>(65);
            tdBuilder.AddComponentParameter(66, "Color", (FontColor?)RowFontColorForStatus(context.Status));
            tdBuilder.AddComponentParameter(67, "Style", RowTextStyleForStatus(context.Status));
            tdBuilder.AddAttribute(68, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(69, context.Title)));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(71);
        builder.AddAttribute(72, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<TaskStatusToggle>(73);
            tdBuilder.AddComponentParameter(74, "Status", context.Status);
            // A toggle change calls UpdateTaskStatus with this same DTO, which changes the DTO's
            // Status before the service call returns.
            tdBuilder.AddComponentParameter(75, "StatusChanged",
                EventCallback.Factory.Create<TaskStatus>(this, (TaskStatus value) => UpdateTaskStatus(context, value)));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(77);
        // Adds the time-overdue class when IsOverdue holds, and an empty class otherwise.
        builder.AddComponentParameter(78, "Class", IsOverdue(context.DueDateUtc) ? "time-overdue" : "");
        builder.AddAttribute(79, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<BrirobexText>(80);
            tdBuilder.AddComponentParameter(81, "Size", FontSize.Small);
            tdBuilder.AddComponentParameter(82, "Color", (FontColor?)RowFontColorForStatus(context.Status));
            tdBuilder.AddComponentParameter(83, "Style", RowTextStyleForStatus(context.Status) + " white-space: nowrap;");
            tdBuilder.AddAttribute(84, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(85, context.DueDateUtc?.ToLocalDateString())));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(87);
        builder.AddComponentParameter(88, "Class", "property");
        builder.AddAttribute(89, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<BrirobexText>(90);
            tdBuilder.AddComponentParameter(91, "Color", (FontColor?)RowFontColorForStatus(context.Status));
            tdBuilder.AddComponentParameter(92, "Style", RowTextStyleForStatus(context.Status));
            // A task without a Property renders an empty cell.
            tdBuilder.AddAttribute(93, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(94, context.Property?.Name)));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(96);
        builder.AddAttribute(97, "ChildContent", (RenderFragment)(tdBuilder =>
        {
            tdBuilder.OpenComponent<BrirobexMenu>(98);
            tdBuilder.AddComponentParameter(99, "TransformOrigin", Origin.TopRight);
            tdBuilder.AddComponentParameter(100, "AnchorOrigin", Origin.BottomRight);
            tdBuilder.AddComponentParameter(101, "Class", "justify-end");
            tdBuilder.AddAttribute(102, "ChildContent", (RenderFragment)(menuBuilder => BuildRowMenu(menuBuilder, context)));
            tdBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Builds the menu for one row: Edit always, Archive or Unarchive depending on the current
    /// status, and Remove only for tasks that may be deleted.
    /// </summary>
    private void BuildRowMenu(RenderTreeBuilder builder, TaskSummaryDto context)
    {
        builder.OpenComponent<BrirobexMenuItem>(103);
        builder.AddComponentParameter(104, "Icon", "icon-edit-05");
        builder.AddComponentParameter(105, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.Tasks.Edit(context.Id, null, true))));
        builder.AddAttribute(106, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudText>(107);
            itemBuilder.AddAttribute(108, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(109, Resource.Edit)));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexMenuItem>(111);
        builder.AddComponentParameter(112, "Icon", "icon-archive");
        // The menu item's callback awaits OpenArchiveTaskDialog, so an immediate unarchive
        // finishes before the widget re-renders.
        builder.AddComponentParameter(113, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenArchiveTaskDialog(context)));
        builder.AddAttribute(114, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudText>(115);
            itemBuilder.AddAttribute(116, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(117, context.Status == TaskStatus.Archived ? Resource.Unarchive : Resource.Archive)));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // The destructive Remove item is left out of the tree entirely when CanDelete is false.
        if (context.CanDelete)
        {
            builder.OpenComponent<BrirobexMenuItem>(118);
            builder.AddComponentParameter(119, "Destructive", true);
            builder.AddComponentParameter(120, "Icon", "icon-trash-01");
            builder.AddComponentParameter(121, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => OpenDeleteTaskConfirmation(context)));
            builder.AddAttribute(122, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudText>(123);
                itemBuilder.AddAttribute(124, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(125, Resource.Remove)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    protected override void OnInitialized()
    {
        // Removing before adding keeps the handler from being attached twice; removing a handler
        // that was never added has no effect.
        DashboardService.OnRefresh -= RefreshPage;
        DashboardService.OnRefresh += RefreshPage;
    }

    public void Dispose()
    {
        // Unsubscribing stops the service's event from keeping a reference to a disposed widget
        // and calling into it.
        DashboardService.OnRefresh -= RefreshPage;
    }

    private void RefreshPage(object? sender, EventArgs e)
    {
        // InvokeAsync runs the reload on the component's dispatcher, because the event may be
        // raised from outside the render context.
        InvokeAsync(_table.ReloadServerData);
    }

    /// <summary>
    /// Pending tasks use the primary color; every other status, for example Archived, uses Gray200.
    /// </summary>
    private FontColor RowFontColorForStatus(TaskStatus status)
    {
        return status switch
        {
            TaskStatus.Pending => FontColor.Primary,
            _ => FontColor.Gray200
        };
    }

    private string RowTextStyleForStatus(TaskStatus status)
    {
        // Any status other than Pending gets a strike-through, matching the gray color and the row
        // class.
        if (status != TaskStatus.Pending) return "text-decoration: line-through;";
        else return string.Empty;
    }

    private static string RowClass(TaskSummaryDto task, int index)
    {
        // CssBuilder adds is-task-completed only when the status is not Pending; a Pending task
        // gets no class.
        return new CssBuilder()
            .AddClass("is-task-completed", task.Status != TaskStatus.Pending)
            .Build();
    }

    private bool IsOverdue(DateTime? dueDateUtc)
    {
        if (dueDateUtc.HasValue)
        {
            // Compares the local due time with midnight at the start of today, so a task due on
            // any earlier day, or exactly at 00:00 today, is overdue, while one due at 09:00 today
            // is not.
            return dueDateUtc.Value.ToLocalTime() <= DateTime.Today;
        }

        return false;
    }

    private void OpenDeleteTaskConfirmation(TaskSummaryDto task)
    {
        _taskForDelete = task;
        _deleteTaskDialogVisible = true;
    }

    private async Task UpdateTaskStatus(TaskSummaryDto task, TaskStatus newStatus)
    {
        // Returns before any service call when the toggle reports the status the task already has.
        if (task.Status == newStatus)
        {
            return;
        }

        var originalStatus = task.Status;
        // The new status is written before the service call so the row updates at once; a null
        // result restores originalStatus, and the re-render after the callback shows the old value
        // again.
        task.Status = newStatus;
        var result = await TaskService.UpdateTaskStatus(task.Id, newStatus);
        if (result == null)
        {
            task.Status = originalStatus;
            return;
        }

        // The success message appears only when the service returned a result.
        Snackbar.Add(Resource.TaskStatusSaved, Severity.Success);
    }

    private async Task OpenArchiveTaskDialog(TaskSummaryDto task)
    {
        _taskForArchive = task;

        // Unarchiving runs at once with no confirmation; only archiving goes through the dialog.
        if (_taskForArchive.Status == TaskStatus.Archived)
        {
            await ArchiveOrUnarchiveTask(_taskForArchive);
        }
        else
        {
            _archiveTaskDialogVisible = true;
        }
    }

    private async Task ArchiveOrUnarchiveTask(TaskSummaryDto task)
    {
        _archiveTaskLoading = true;
        // Archived becomes Pending and every other status becomes Archived; a Pending task, for
        // example, is archived.
        await UpdateTaskStatus(task, task.Status == TaskStatus.Archived ? TaskStatus.Pending : TaskStatus.Archived);
        // Cleared once UpdateTaskStatus returns, whether the service succeeded or the status was
        // reverted.
        _archiveTaskLoading = false;
    }

    private async Task<IBatch<TaskSummaryDto>> LoadPageData(int skip, int take, SortDirection sortDirection, string sortLabel)
    {
        // Marks the widget as loading and re-renders before awaiting the service, so the table
        // shows its loading state during the request.
        _loading = true;
        await InvokeAsync(StateHasChanged);

        // Statuses is reset to Pending on every load, so tasks with any other status are never
        // fetched here.
        _filter.Statuses = new List<TaskStatus> { TaskStatus.Pending };
        _filter.SortDto = new TaskSortDto
        {
            Column = Enum.Parse<TasksSortColumn>(sortLabel),
            Descending = sortDirection == SortDirection.Descending
        };

        var filterDto = _filter.ToDto();
        // Paging comes directly from the table's skip and take on every request.
        filterDto.Skip = skip;
        filterDto.Take = take;
        filterDto.ThenByTitle = true;
        var batch = await TaskService.GetTasks(filterDto);

        if (OnlyDisplayFirstBatch)
        {
            // With take 7 and, for example, 30 matching tasks on the server, Total becomes 7, so
            // the table is told nothing exists beyond the first page.
            batch.Total = take;
        }

        // Keeps the returned items in the list that DeleteTask later changes.
        _filteredTaskDtos = batch.Items;
        _filter.UpdateAppliedFilters();
        _loading = false;
        // Clears the loading state and re-renders before handing the batch back to the table.
        await InvokeAsync(StateHasChanged);

        return batch;
    }

    private async Task DeleteTask(TaskSummaryDto task)
    {
        _deleteTaskLoading = true;

        // Removes _taskForDelete from the list on success; this is the same object passed in,
        // because the dialog callback supplies _taskForDelete.
        var success = await TaskService.DeleteTask(task.Id);
        if (success)
        {
            _filteredTaskDtos.Remove(_taskForDelete!);
            Snackbar.Add(Resource.Removed, Severity.Error);
        }
        else
        {
            // Failure leaves the list unchanged and only shows a message.
            Snackbar.Add(Resource.DeletionFailed, Severity.Error);
        }

        // The loading flag is cleared after both outcomes.
        _deleteTaskLoading = false;
    }
}
