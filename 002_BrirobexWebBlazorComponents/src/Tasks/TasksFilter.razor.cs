/*
 * Drives a task filter panel in Blazor by editing the `Filter` model in place and passing it back
 * through `FilterChanged`. Due-date presets become a `DueAfter`/`DueBefore` range. The two custom
 * choices open a date picker, which then supplies the bound the user picks. `IsVisible` is two-way
 * bound, and `CloseFilters` reports the change.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Components.Tasks;

public partial class TasksFilter : ComponentBase
{
    /// <summary>
    /// `DueDateFilterChanged` calls `OpenAsync` on these pickers, so they must be assigned before a
    /// custom due-date choice is made.
    /// </summary>
    private MudDatePicker _dueBeforePicker;
    private MudDatePicker _dueAfterPicker;

    [Parameter]
    public TaskFilterOptionsDto FilterOptions { get; set; }

    [Inject]
    private IDateTimeProvider DateTimeProvider { get; set; }

    [Parameter]
    public TasksFilterModel Filter { get; set; }

    [Parameter]
    public EventCallback<TasksFilterModel> FilterChanged { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    private const int MaxNumOfFiltersToDisplay = 3;

    private void UpdateFilteredTasks()
    {
        // Sends back the same mutated instance rather than a copy.
        FilterChanged.InvokeAsync(Filter);
    }

    private void DueDateFilterChanged(TasksDueDateFilter? value)
    {
        Filter.DueDate = value;
        // Both bounds are cleared first, so a preset never keeps a bound left by an earlier
        // choice. A null value leaves both null.
        Filter.DueBefore = null;
        Filter.DueAfter = null;

        switch (Filter.DueDate)
        {
            case TasksDueDateFilter.Overdue:
                Filter.DueAfter = DateTime.MinValue;
                Filter.DueBefore = DateTime.Today;
                break;
            case TasksDueDateFilter.Today:
                Filter.DueAfter = DateTime.Today;
                // Both bounds fall on today's date. The Week case runs from today to today plus 6,
                // and Month runs from today to today plus 27.
                Filter.DueBefore = DateTime.Now.Date;
                break;
            case TasksDueDateFilter.Tomorrow:
                Filter.DueAfter = DateTime.Today.AddDays(1);
                Filter.DueBefore = DateTime.Now.Date.AddDays(1);
                break;
            case TasksDueDateFilter.Week:
                Filter.DueAfter = DateTime.Today;
                Filter.DueBefore = DateTime.Now.Date.AddDays(6);
                break;
            case TasksDueDateFilter.Month:
                Filter.DueAfter = DateTime.Today;
                Filter.DueBefore = DateTime.Now.Date.AddDays(27);
                break;
            case TasksDueDateFilter.OnOrBefore:
                // Sets only the open end of the range and returns without notifying. The picker
                // provides the other bound.
                _dueBeforePicker.OpenAsync();
                Filter.DueAfter = DateTime.MinValue;
                return;
            case TasksDueDateFilter.OnOrAfter:
                _dueAfterPicker.OpenAsync();
                Filter.DueBefore = DateTime.MaxValue;
                return;
        }
        UpdateFilteredTasks();
    }

    private void ResetFilters()
    {
        Filter.Reset();
        UpdateFilteredTasks();
    }

    private void OnDueBeforePickerClosed()
    {
        // If the picker closed with no date, the custom choice is dropped.
        if (!Filter.DueBefore.HasValue)
        {
            Filter.DueDate = null;
        }
    }

    private void OnDueAfterPickerClosed()
    {
        if (!Filter.DueAfter.HasValue)
        {
            Filter.DueDate = null;
        }
    }

    private void CloseFilters()
    {
        // Updates the local value and reports it, so the bound parent value follows.
        IsVisible = false;
        IsVisibleChanged.InvokeAsync(IsVisible);
    }
}
