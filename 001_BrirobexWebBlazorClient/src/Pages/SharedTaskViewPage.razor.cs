/*
 * Anonymous page, using the empty anonymous layout, that shows one shared task addressed by the
 * TaskId and AuthCode route values. The title always renders; a loading component shows until
 * OnInitializedAsync has fetched the task through ITaskService, then SharedTaskView receives the
 * task and its property location.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Tasks.SharedTask;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Client.Pages;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/sharedtask/{TaskId:long}/{AuthCode}")]
public class SharedTaskViewPage : ComponentBase
{
    [Inject]
    private ITaskService TaskService { get; set; }
    [Parameter] 
    public long TaskId { get; set; }
    [Parameter] 
    public string AuthCode { get; set; }
    
    private bool _taskLoaded = false;
    private SharedTaskModel _task;
    private PropertyLocationDto _propertyLocationDto;
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Resource.TaskHeader));
        __builder.CloseComponent();
        // The early return leaves only the title and the loading view until the fetch has
        // finished.
        if (!_taskLoaded)
        {
            __builder.OpenComponent<SharedTaskLoading>(2);
            __builder.CloseComponent();
            return;
        }
        __builder.OpenComponent<SharedTaskView>(3);
        __builder.AddComponentParameter(4, "Task", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebBlazor.Components.Models.Tasks.TaskModel>(_task));
        __builder.AddComponentParameter(5, "PropertyLocationDto", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Portable.Dtos.Properties.PropertyLocationDto>(_propertyLocationDto));
        __builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Both route values go to the service, which decides what to return for them.
        _task = await TaskService.GetSharedTask(TaskId, AuthCode);
        // A null task gives a null location, and _taskLoaded is still set, so SharedTaskView then
        // receives null for both.
        _propertyLocationDto = _task?.PropertyLocation;
        _taskLoaded = true;
        await InvokeAsync(StateHasChanged);
    }
}
