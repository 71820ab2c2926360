using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Icons;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    /// <summary>
    /// Dialog heading that shows a FeatureIcon in place of text. It has the same optional loading
    /// bar and close button as DialogHeader.
    /// </summary>
    public class DialogIconHeader : ComponentBase
    {
        /// <summary>
        /// Gets or sets the icon color for the heading
        /// </summary>
        [Parameter]
        public IconColor IconColor { get; set; }

        /// <summary>
        /// Gets or sets the heading content
        /// </summary>
        [Parameter]
        public string Heading { get; set; }

        /// <summary>
        /// Gets or sets the heading icon
        /// </summary>
        [Parameter]
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets whether the dialog is loading
        /// </summary>
        [Parameter]
        public bool Loading { get; set; }

        /// <summary>
        /// Gets or sets the on close delegate.
        /// </summary>
        [Parameter]
        public EventCallback<MouseEventArgs> OnClose { get; set; }

        /// <summary>
        /// Gets or sets the heading component's style.
        /// </summary>
        [Parameter]
        public string Style { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dialog-header");

            // Same rule as the text header: the bar appears only while Loading is true, and
            // "is-loading" is added to the content row along with it.
            if (Loading)
            {
                builder.OpenComponent<MudProgressLinear>(2);
                builder.AddComponentParameter(3, "Class", "loading-bar");
                builder.AddComponentParameter(4, "Color", Color.Primary);
                builder.AddComponentParameter(5, "Indeterminate", true);
                builder.CloseComponent();
            }

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "dialog-header-content " + (Loading ? "is-loading" : ""));
            builder.AddAttribute(8, "style", Style);

            // Icon and IconColor are passed through unchanged, so their defaults apply when the
            // caller sets neither.
            builder.OpenComponent<FeatureIcon>(9);
            builder.AddComponentParameter(10, "Icon", Icon);
            builder.AddComponentParameter(11, "Color", IconColor);
            builder.CloseComponent();

            // Shown only when OnClose has a handler. The button is absolutely positioned 20px from
            // the right so it does not push the centred icon off centre.
            if (OnClose.HasDelegate)
            {
                builder.OpenComponent<MudIconButton>(12);
                builder.AddComponentParameter(13, "Icon", MudBlazor.Icons.Material.Filled.Close);
                builder.AddComponentParameter(14, "Color", Color.Inherit);
                builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
                builder.AddComponentParameter(16, "Style", "position: absolute;right: 20px;");
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
