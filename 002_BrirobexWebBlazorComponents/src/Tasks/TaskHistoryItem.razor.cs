/*
 * Shows a task history entry as a block holding two MudText elements: a title styled with the
 * "title" class and its content styled with the "content" class, both taken straight from the
 * parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Tasks
{
    public class TaskHistoryItem : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Content { get; set; }

        /// <summary>
        /// Each text is wrapped in its own fragment, so MudText places it as child content under
        /// the given class.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenComponent<MudBlazor.MudText>(1);
            builder.AddComponentParameter(2, "class", "title");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(0, Title)));
            builder.CloseComponent();

            builder.OpenComponent<MudBlazor.MudText>(4);
            builder.AddComponentParameter(5, "class", "content");
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, Content)));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
