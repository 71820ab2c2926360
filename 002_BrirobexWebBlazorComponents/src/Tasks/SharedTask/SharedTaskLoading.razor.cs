/*
 * Renders a placeholder page while a shared task loads. The landing page header sits above a
 * fixed-height panel that centers an indeterminate spinner and a localized loading message. The
 * component has no parameters, injected services or state. A parent shows it while waiting and
 * swaps it out once the task is ready, and nothing here reports progress or completion.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tasks;

namespace Brirobex.WebBlazor.Components.Tasks.SharedTask
{
    public class SharedTaskLoading : ComponentBase
    {
        /// <summary>
        /// The grid holds two items, each with xs set to 12, which is all 12 of MudBlazor's grid
        /// columns. The header and the loading panel therefore stack as full-width rows at every
        /// screen size.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudGrid>(0);
            __builder.AddAttribute(1, nameof(MudGrid.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudItem>(2);
                __builder2.AddComponentParameter(3, nameof(MudItem.xs), 12);
                __builder2.AddAttribute(4, nameof(MudItem.ChildContent), (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<LandingPageHeader>(5);
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(6, "\r\n    ");
                __builder2.OpenComponent<MudItem>(7);
                __builder2.AddComponentParameter(8, nameof(MudItem.xs), 12);
                __builder2.AddAttribute(9, nameof(MudItem.ChildContent), (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<MudPaper>(10);
                    // Elevation 0 removes the paper's shadow. Together with the centering classes,
                    // the fixed 200px height keeps the spinner and text in the middle of a box
                    // whose size does not depend on the content.
                    __builder3.AddComponentParameter(11, nameof(MudPaper.Elevation), 0);
                    __builder3.AddComponentParameter(12, nameof(MudPaper.Class), "d-flex flex-column justify-center align-center");
                    __builder3.AddComponentParameter(13, nameof(MudPaper.Style), "Width: 100%; height: 200px;");
                    __builder3.AddAttribute(14, nameof(MudPaper.ChildContent), (RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<MudProgressCircular>(15);
                        // Indeterminate because no progress value is available. The spinner keeps
                        // animating for as long as a parent keeps this component rendered.
                        __builder4.AddComponentParameter(16, nameof(MudProgressCircular.Indeterminate), true);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(17, "\r\n            ");
                        __builder4.OpenComponent<MudText>(18);
                        __builder4.AddComponentParameter(19, nameof(MudText.Typo), Typo.body1);
                        __builder4.AddAttribute(20, nameof(MudText.ChildContent), (RenderFragment)((__builder5) =>
                        {
                            __builder5.AddContent(21, Resource.TaskIsLoading);
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
