/*
 * Renders the public view of one shared task: a full-height MudLayout with a landing header and a
 * main content area. The main content shows an error view when Task is null. Otherwise it shows a
 * 12-column grid with the task details in 8 columns and a marketing panel in 4 columns from the md
 * breakpoint up, and each panel takes the full width below md. The details section shows title,
 * status, property, description, an optional read-only map and image gallery, and prompts to use
 * the app. Each render method keeps its own range of sequence numbers: 0–8, 100–114 and 200–222.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Properties;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public partial class SharedTaskView : ComponentBase
    {
        [Parameter]
        public TaskModel? Task { get; set; }

        [Parameter]
        public PropertyLocationDto? PropertyLocationDto { get; set; }
        /// <summary>
        /// The status is looked up with the indexer, so only these four statuses have text; any
        /// other TaskStatus value would throw KeyNotFoundException while rendering.
        /// </summary>
        private static Dictionary<TaskStatus, string> _descriptions =
            new Dictionary<TaskStatus, string>
            {
                { TaskStatus.Undefined, Resources.Resource.TaskStatusUndefined },
                { TaskStatus.ToDo, Resources.Resource.TaskStatusToDo },
                { TaskStatus.Completed, Resources.Resource.TaskStatusCompleted },
                { TaskStatus.Archived, Resources.Resource.TaskStatusArchived },
            };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<MudLayout>(1);
            builder.AddComponentParameter(2, "Class", "d-flex flex-column");
            builder.AddComponentParameter(3, "Style", "min-height: 100vh");
            // Builds the child content as a lambda, so the layout's inner tree is produced when
            // MudLayout renders its content.
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<LandingPageHeader>(5);
                layout.CloseComponent();
                layout.OpenComponent<MudMainContent>(6);
                layout.AddComponentParameter(7, "Class", "d-flex flex-column flex-grow-1 pt-0");
                layout.AddComponentParameter(8, "ChildContent", (RenderFragment)RenderMainContent);
                layout.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderMainContent(RenderTreeBuilder builder)
        {
            // Copies the parameter into a local so the null check and the lambda closures below
            // all use the same reference.
            var task = Task;
            if (task == null)
            {
                builder.OpenComponent<SharedTaskErrorView>(100);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<MudGrid>(101);
            builder.AddComponentParameter(102, "Class", "d-flex flex-grow-1");
            builder.AddComponentParameter(103, "Spacing", 0);
            builder.AddComponentParameter(104, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(105);
                grid.AddComponentParameter(106, "xs", 12);
                grid.AddComponentParameter(107, "md", 8);
                grid.AddComponentParameter(108, "Class", "px-10");
                // Passes the non-null local into the details renderer, so RenderTaskDetails can
                // rely on task not being null.
                grid.AddComponentParameter(109, "ChildContent", (RenderFragment)(item => RenderTaskDetails(item, task)));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(110);
                grid.AddComponentParameter(111, "xs", 12);
                grid.AddComponentParameter(112, "md", 4);
                grid.AddComponentParameter(113, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<SharedMarketing>(114);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderTaskDetails(RenderTreeBuilder builder, TaskModel task)
        {
            builder.OpenElement(200, "div");
            builder.AddAttribute(201, "class", "main-content-container py-3");

            AddText(builder, 202, Typo.caption, Resources.Resource.BestViewTaskInAppMessage);
            AddText(builder, 203, Typo.h3, Resources.Resource.SharedTaskViewTitle, "py-4");
            AddText(builder, 204, Typo.h6, task.Title, gutterBottom: true);
            // The status text is inserted into the localized subheader format string with
            // string.Format.
            AddText(builder, 205, Typo.h6, string.Format(Resources.Resource.TaskStatusSubheader, _descriptions[task.Status]), "py-2", true);
            // A task without a property passes null text here, and AddText still renders an empty
            // MudText.
            AddText(builder, 206, Typo.h6, task.Property?.Name);
            AddText(builder, 207, Typo.body1, task.Property?.Address, gutterBottom: true);

            if (!string.IsNullOrWhiteSpace(task.Description))
            {
                AddText(builder, 208, Typo.body2, task.Description, "py-4", true);
            }

            // Both conditions must hold: the flag alone does not show the map unless a location is
            // actually set.
            if (task.HasLocationField && task.Location != null)
            {
                builder.OpenElement(209, "div");
                builder.AddAttribute(210, "class", "flex-grow-1 py-3");
                builder.OpenElement(211, "div");
                builder.AddAttribute(212, "class", "task-map-container");
                builder.OpenComponent<TaskMap>(213);
                // The property location comes from this component's own parameter, not from the
                // task, and may be null.
                builder.AddComponentParameter(214, "PropertyLocationDto", PropertyLocationDto);
                builder.AddComponentParameter(215, "TaskLocation", task.Location);
                builder.AddComponentParameter(216, "Readonly", true);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Called without a null check, so this assumes Images is never null for a non-null
            // task.
            if (task.Images.Any())
            {
                builder.OpenElement(217, "div");
                builder.AddAttribute(218, "class", "mb-3");
                builder.OpenComponent<ImageGallery>(219);
                builder.AddComponentParameter(220, "IsReadOnly", true);
                builder.AddComponentParameter(221, "Images", task.Images);
                builder.CloseComponent();
                builder.CloseElement();
            }

            AddText(builder, 222, Typo.subtitle1, Resources.Resource.UpdateTaskStatusInAppMessage, "pt-6 pb-12");

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps each MudText in a render region so the inner sequence numbers 0–4 can repeat on
        /// every call. The caller's sequence number keeps the calls apart. Class and GutterBottom
        /// are only added when they are supplied. Because each skipped parameter keeps its own
        /// fixed number, the numbers of the other parameters do not shift between renders.
        /// </summary>
        private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, string? text, string? cssClass = null, bool gutterBottom = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", typo);
            if (cssClass != null)
            {
                builder.AddComponentParameter(2, "Class", cssClass);
            }
            if (gutterBottom)
            {
                builder.AddComponentParameter(3, "GutterBottom", true);
            }
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
