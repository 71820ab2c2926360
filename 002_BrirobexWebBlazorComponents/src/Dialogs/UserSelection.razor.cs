/*
 * Renders one selectable user as a checkbox labelled with the user's name. The checkbox reads and
 * writes Selected on the ISelectable object the parent passes in, so the parent's object itself is
 * changed. Each real change is also reported through the Selected callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public class UserSelection : ComponentBase
    {
        [Parameter]
        public ISelectable User { get; set; }

        [Parameter]
        public EventCallback<bool> Selected { get; set; }

        /// <summary>
        /// The setter acts only when the value actually differs, so re-applying the current value
        /// raises no event. It mutates the shared User object before raising Selected, and it does
        /// not await the callback.
        /// </summary>
        private bool UserSelected
        {
            get
            {
                return User.Selected;
            }
            set
            {
                if (value != User.Selected)
                {
                    User.Selected = value;
                    Selected.InvokeAsync(value);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex");

            builder.OpenComponent<MudCheckBox<bool>>(2);
            builder.AddComponentParameter(3, "Color", Color.Primary);
            builder.AddComponentParameter(4, "Class", "ml-n3");
            builder.AddComponentParameter(5, "Value", UserSelected);
            builder.AddComponentParameter(6, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, (bool value) => { UserSelected = value; }));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(8, User.Name);
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
