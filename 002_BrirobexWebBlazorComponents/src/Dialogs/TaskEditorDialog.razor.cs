/*
 * Checks the task title, builds a task that is visible to the company, and saves it under the
 * logged-in user's active company. It hands the saved task to the parent through OnTaskCreated,
 * then clears the title and hides the dialog.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class TaskEditorDialog
{
    string _taskTitle;

    BrirobexInput<string> _taskTitleInput;

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public EventCallback<TaskModel> OnTaskCreated { get; set; }

    async Task CreateTask()
    {
        // Stop if the form is invalid.
        if (!await _taskTitleInput.Validate()) { return; }

        // The user is fetched only to supply the company the new task belongs to.
        var user = await UserService.GetLoggedInUserAsync(false);

        var newTask = new TaskModel
        {
            Title = _taskTitle.Trim(),
            Visibility = BriroBex.Portable.Common.DataEnums.Tasks.TaskVisibility.Company,
            CompanyId = user.ActiveCompanyId
        };

        // The parent receives the task returned by the service, not the locally built model.
        var task = await TaskService.CreateTask(newTask);

        // The parent is notified before the title is cleared, so the input is emptied only after
        // the handler has finished.
        await OnTaskCreated.InvokeAsync(task);
        _taskTitle = null;
        IsVisible = false;
    }

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private ITaskService TaskService { get; set; }
}
