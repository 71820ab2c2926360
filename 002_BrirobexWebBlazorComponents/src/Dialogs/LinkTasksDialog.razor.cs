/*
 * Dialog for choosing tasks to link to an incident. Show opens it, copies the incident's linked
 * tasks into a working list and runs an empty search. Each search asks the task service for up to
 * 10 matches and ticks rows already in the working list. Ticking or unticking a row adds it to or
 * removes it from that list. The link button passes the list to LinkCallback and hides the dialog,
 * and closing it by other means clears both lists.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Checklists;
using BriroBex.Portable.Common.Enums.Tasks;
using Portable.Dtos.Tasks;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class LinkTasksDialog : ComponentBase
{
    [Inject]
    private ITaskService TaskService { get; set; } = null!;

    List<CheckboxModel> _taskList = [];
    List<LinkedTaskModel> _linkedTasks = [];
    string? _queueSearchText;
    string? _searchText;
    bool _searching;

    [Parameter]
    public IncidentModel Incident { get; set; } = null!;

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public EventCallback<IReadOnlyList<LinkedTaskModel>> LinkCallback { get; set; }

    private string SelectedTaskCountStyle
    {
        get
        {
            // The selected count is hidden while there are no rows or while search text is
            // present.
            return _taskList.Count <= 0 || !string.IsNullOrWhiteSpace(_searchText) ? "visibility: hidden;" : "visibility: visible; margin-left: auto;";
        }
    }

    private void SearchTextChanged(string searchText)
    {
        // Not awaited, so typing returns at once and any error stays inside the search.
        UpdateTasks(searchText).FireForgetSafely();
    }

    protected bool IsVisible;
    public async Task Show()
    {
        IsVisible = true;
        await IsVisibleChanged.InvokeAsync(IsVisible);
        await InvokeAsync(StateHasChanged);

        // With no incident, the dialog still opens but no search runs.
        if (Incident == null)
        {
            return;
        }

        // ToList makes a copy, so ticking rows does not change the incident's own list.
        _linkedTasks = Incident.LinkedTasks.ToList();
        await UpdateTasks(string.Empty);
    }

    private async Task InternalIsVisibleChanged(bool isVisible)
    {
        if (!isVisible)
        {
            _taskList.Clear();
            _linkedTasks.Clear();
        }

        IsVisible = isVisible;
        await IsVisibleChanged.InvokeAsync(IsVisible);
        await InvokeAsync(StateHasChanged);
    }

    private async Task UpdateTasks(string searchText)
    {
        _searchText = searchText;
        // A search is already running, so only the newest text is kept, and any earlier queued
        // text is overwritten.
        if (_searching)
        {
            _queueSearchText = searchText;
            return;
        }

        try
        {
            _searching = true;
            // Only the first 10 matches are fetched, whatever the search text.
            var tasks = await TaskService.GetTasks(new TasksFilterDto { SearchText = searchText, Take = 10 });
            _taskList = tasks.Items.Select(task => new CheckboxModel
            {
                Id = task.Id,
                Name = task.Title,
                IsChecked = _linkedTasks.Any(x => x.TaskId == task.Id),
                IsEditable = false,
                Notes = task.Status.ToString()
            }).ToList();

            await InvokeAsync(StateHasChanged);
        }
        finally
        {
            _searching = false;
            // Re-runs the queued text only if it differs from the text just searched. A queued
            // empty string (cleared box) is re-run too, and the queue is cleared either way.
            var queuedText = _queueSearchText;
            _queueSearchText = null;
            if (queuedText != null && searchText != queuedText)
            {
                searchText = queuedText;
                InvokeAsync(() => SearchTextChanged(searchText)).FireForgetSafely();
            }
        }
    }

    private async Task OnLinkButtonClicked()
    {
        if (LinkCallback.HasDelegate)
        {
            // The callback receives the working list itself, not a copy.
            await LinkCallback.InvokeAsync(_linkedTasks);
        }

        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
        await InvokeAsync(StateHasChanged);
    }

    private void OnChecklistUpdated(CheckboxModel model)
    {
        if (model.IsChecked)
        {
            _linkedTasks.Add(new LinkedTaskModel
            {
                TaskId = model.Id!.Value,
                TaskStatus = Enum.Parse<BriroBex.Portable.Common.Enums.Tasks.TaskStatus>(model.Notes),
                Name = model.Name,
                HasEditPermission = true,
                IsNew = true
            });
        }
        else
        {
            // Removes every entry with that task id, so duplicates go too.
            _linkedTasks.RemoveAll(x => x.TaskId == model.Id);
        }

        InvokeAsync(StateHasChanged);
    }
}
