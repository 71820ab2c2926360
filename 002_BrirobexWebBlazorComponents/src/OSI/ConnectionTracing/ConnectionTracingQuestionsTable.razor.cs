/*
 * Renders one step model as a borderless, single-row MudTable, with one column per tag key and a
 * final notes column. When the step or its tag dictionary is null or empty, nothing is rendered at
 * all. The column group, header and row fragments each loop over StepDto.Tags.Keys, so all three
 * produce the same number of tag columns, each followed by the notes column. BuildCellText gives
 * every header and body cell the same div-plus-MudText markup, and only the spacing and text
 * classes differ.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing
{
    public class ConnectionTracingQuestionsTable : ComponentBase
    {
        #region Properties

        [Parameter]
        public MovementTracingStepModel StepDto { get; set; } = null;

        #endregion

        #region Render
        
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The return comes before any element is opened, so a step with notes but no tags
            // renders nothing, not even the notes.
            if (StepDto?.Tags == null || !StepDto.Tags.Any())
            {
                return;
            }

            __builder.OpenElement(0, "div");
            __builder.OpenComponent<MudTable<MovementTracingStepModel>>(1);
            // Items holds only StepDto, so RowTemplate runs once, and the template reads StepDto
            // directly instead of its context argument.
            __builder.AddComponentParameter(2, "Items", new List<MovementTracingStepModel>() { StepDto });
            __builder.AddComponentParameter(3, "Elevation", 0);
            __builder.AddComponentParameter(4, "Breakpoint", Breakpoint.None);
            __builder.AddComponentParameter(5, "ColGroup", (RenderFragment)(colGroup =>
            {
                foreach (var tag in StepDto.Tags.Keys)
                {
                    colGroup.AddMarkupContent(6, "<col>");
                }
                // This trailing col belongs to the notes column and takes 40% of the width, and
                // the tag columns share the remaining width.
                colGroup.AddMarkupContent(7, "<col style=\"width: 40%\">");
            }));
            __builder.AddComponentParameter(8, "HeaderContent", (RenderFragment)(header =>
            {
                foreach (var tag in StepDto.Tags.Keys)
                {
                    header.OpenComponent<MudTh>(9);
                    // Header text is the tag key passed through Capitalize, in the same key order
                    // the body cells use.
                    header.AddAttribute(10, "ChildContent", (RenderFragment)(cell => BuildCellText(cell, "my-1", "grey-text", tag.Capitalize())));
                    header.CloseComponent();
                }
                header.OpenComponent<MudTh>(11);
                header.AddAttribute(12, "ChildContent", (RenderFragment)(cell => BuildCellText(cell, "my-1", "grey-text", Resources.Resource.Notes)));
                header.CloseComponent();
            }));
            __builder.AddComponentParameter(13, "RowTemplate", (RenderFragment<MovementTracingStepModel>)(context => row =>
            {
                foreach (var tag in StepDto.Tags.Keys)
                {
                    row.OpenComponent<MudTd>(14);
                    // The tag's values are joined with a comma and a space, so values "a" and "b"
                    // show as "a, b".
                    row.AddAttribute(15, "ChildContent", (RenderFragment)(cell => BuildCellText(cell, "mt-1 mb-4", "font-semi-bold", string.Join(", ", StepDto.Tags[tag]))));
                    row.CloseComponent();
                }
                row.OpenComponent<MudTd>(16);
                row.AddAttribute(17, "ChildContent", (RenderFragment)(cell => BuildCellText(cell, "mt-1 mb-4", "font-semi-bold", StepDto.Notes)));
                row.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        /// <summary>
        /// Sequence numbers restart at 0 because each fragment gets its own builder. Header cells
        /// pass "my-1"/"grey-text" and body cells pass "mt-1 mb-4"/"font-semi-bold".
        /// </summary>
        private static void BuildCellText(RenderTreeBuilder builder, string divClass, string textClass, string text)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", divClass);
            builder.OpenComponent<MudText>(2);
            builder.AddComponentParameter(3, "Typo", Typo.button);
            builder.AddComponentParameter(4, "class", textClass);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(6, text)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion
    }
}
