/*
 * Renders a full-screen layer holding an inner panel, a close icon and the caller's ChildContent,
 * with open and dark styling set through CSS classes. Any pointer press on the layer, including
 * one that bubbles up from the panel or its content, calls Close, which clears IsOpen. The event
 * callback then re-renders the component without the "open" class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Kiosk
{

    public class Overlay : ComponentBase
    {
        private const string ScopeId = "b-h8clgjryet";

        [Parameter]
        public bool IsOpen { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public bool DarkBackground { get; set; }

        [Parameter]
        public string InnerStyle { get; set; }

        /// <summary>
        /// When IsOpen and DarkBackground are both true, the outer class becomes "overlay open
        /// dark-background".
        /// </summary>
        private string IsOpenClass
        {
            get
            {
                if (!IsOpen) return "";
                return "open";
            }
        }

        private string DarkBackgroundClass {
            get
            {
                if (!DarkBackground) return "";
                return "dark-background";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "overlay " + IsOpenClass + " " + DarkBackgroundClass);
            // The handler is bound on the outer div, so pointer presses anywhere inside the layer
            // reach it by bubbling.
            builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, () => Close()));
            builder.AddAttribute(3, ScopeId);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "overlay-inner");
            builder.AddAttribute(6, "style", InnerStyle);
            builder.AddAttribute(7, ScopeId);
            builder.OpenComponent<MudIcon>(8);
            // The close icon has no handler of its own; a press on it closes the overlay through
            // the outer div.
            builder.AddComponentParameter(9, "Icon", "icon-x-close");
            builder.AddComponentParameter(10, "Class", "align-self-end");
            builder.CloseComponent();
            builder.AddContent(12, ChildContent);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// This changes only this component's IsOpen value; when the parent renders again, it
        /// passes its own value back in.
        /// </summary>
        private void Close()
        {
            IsOpen = false;
        }
    }
}
