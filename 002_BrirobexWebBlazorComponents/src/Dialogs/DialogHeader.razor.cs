using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    /// <summary>
    /// Text heading for a dialog. It can show an indeterminate loading bar above the content row
    /// and a close button beside the heading.
    /// </summary>
    public class DialogHeader : ComponentBase
    {
        /// <summary>
        /// Gets or sets the dialog's heading
        /// </summary>
        [Parameter]
        public string Heading { get; set; }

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

        /// <summary>
        /// Gets or sets whether the parent dialog is a kiosk dialog.
        /// </summary>
        [Parameter]
        public bool IsKioskDialog { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dialog-header");

            // The bar is rendered only while Loading is true and sits before the content row. At
            // the same time the row gets "is-loading", so styles can make room for the bar.
            if (Loading)
            {
                builder.OpenComponent<MudProgressLinear>(2);
                builder.AddComponentParameter(3, "Class", "loading-bar");
                builder.AddComponentParameter(4, "Color", Color.Primary);
                builder.AddComponentParameter(5, "Indeterminate", true);
                builder.CloseComponent();
            }

            builder.OpenElement(6, "div");
            // When Loading is false the class value ends in a trailing space, as in
            // "dialog-header-content ", which the browser ignores.
            builder.AddAttribute(7, "class", "dialog-header-content " + (Loading ? "is-loading" : ""));
            builder.AddAttribute(8, "style", Style);

            // Kiosk dialogs use extra-large BrirobexText and a large close button. Other dialogs
            // use an h6 MudText and a medium button.
            if (IsKioskDialog)
            {
                builder.OpenComponent<BrirobexText>(9);
                builder.AddComponentParameter(10, "Size", Brirobex.WebShared.Enums.FontSize.Xl);
                builder.AddComponentParameter(11, "Class", "dialog-header-text");
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Heading)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudText>(14);
                builder.AddComponentParameter(15, "Typo", Typo.h6);
                builder.AddComponentParameter(16, "Class", "dialog-header-text");
                builder.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, Heading)));
                builder.CloseComponent();
            }

            // The close button appears only when a caller has bound OnClose, so a header without a
            // handler shows no button that does nothing.
            if (OnClose.HasDelegate)
            {
                builder.OpenComponent<MudIconButton>(19);
                builder.AddComponentParameter(20, "Icon", MudBlazor.Icons.Material.Filled.Close);
                builder.AddComponentParameter(21, "Size", IsKioskDialog ? Size.Large : Size.Medium);
                builder.AddComponentParameter(22, "Color", Color.Inherit);
                builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
