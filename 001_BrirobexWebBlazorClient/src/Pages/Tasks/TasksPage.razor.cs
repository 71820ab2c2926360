/*
 * Serves /tasks by rendering a page title with the localized tasks header, then a task list view.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tasks;

namespace Brirobex.WebBlazor.Client.Pages.Tasks;

[Route("/tasks")]
public class TasksPage : ComponentBase {
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // Sequence numbers are constant literals the renderer uses to diff frames between renders;
        // keep them unique and increasing.
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.TasksHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenComponent<TaskListView>(3);
        builder.CloseComponent();
    }
}
