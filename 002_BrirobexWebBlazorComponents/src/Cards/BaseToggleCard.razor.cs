/*
 * Renders a MudPaper inside a wrapping div and passes the caller's class and style to it. Any
 * click on the paper is forwarded to the OnToggle callback, and the caller's ChildContent is
 * rendered inside the paper.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;
namespace Brirobex.WebBlazor.Components.Cards
{
    public class BaseToggleCard : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string CardClass { get; set; }

        [Parameter]
        public string CardStyle { get; set; }

        [Parameter]
        public EventCallback OnToggle { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Valueless attribute that component-scoped style selectors match on the wrapping div.
            builder.AddAttribute(1, "b-hu2gjl236i");
            builder.OpenComponent<MudBlazor.MudPaper>(2);
            // The "check-box-card" class is always present; a null CardClass just leaves a
            // trailing space after it.
            builder.AddAttribute(3, "Class", "check-box-card " + CardClass);
            builder.AddAttribute(4, "Style", CardStyle);
            builder.AddAttribute(5, "Elevation", 0);
            // The handler is given to MudPaper as an attribute named onclick, and the mouse
            // arguments are dropped in OnClick.
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.AddContent(8, ChildContent);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// If no OnToggle was bound, InvokeAsync completes without calling anything.
        /// </summary>
        private async Task OnClick()
        {
            await OnToggle.InvokeAsync();
        }
    }
}
