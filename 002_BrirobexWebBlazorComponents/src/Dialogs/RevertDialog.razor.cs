/*
 * Asks the user to confirm a revert, showing a heading and message supplied by the caller, with a
 * Cancel button and a destructive Remove button. Cancel hides the dialog and reports the change
 * through IsVisibleChanged. Remove awaits the caller's RevertFunc, then reuses the cancel path to
 * close. A _confirming flag makes overlapping Remove clicks do nothing while a revert is still
 * being awaited.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using System;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    public class RevertDialog : ComponentBase
    {
        [Parameter]
        public bool IsVisible { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public string DialogHeader { get; set; }

        [Parameter]
        public string DialogMessage { get; set; }

        [Parameter]
        public Func<Task> RevertFunc { get; set; }

        /// <summary>
        /// Stays set for the duration of OnConfirmClicked, so a second click that arrives while
        /// RevertFunc is still running returns early instead of starting another revert.
        /// </summary>
        private bool _confirming;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<BaseDialog>(0);
            __builder.AddComponentParameter(1, "IsVisible", IsVisible);
            // Passing the parent's callback through means that dismissals handled inside
            // BaseDialog also update the parent's bound visibility.
            __builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
            __builder.AddComponentParameter(3, "Heading", DialogHeader);
            __builder.AddAttribute(4, "Body", (RenderFragment)((builder) =>
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "d-flex flex-column px-6 pb-6 pt-4");
                builder.AddAttribute(7, "style", "max-width: 500px;");
                builder.OpenComponent<MudBlazor.MudText>(8);
                builder.AddComponentParameter(9, "Typo", MudBlazor.Typo.body1);
                builder.AddComponentParameter(10, "Class", "mb-12 mt-2");
                builder.AddAttribute(11, "ChildContent", (RenderFragment)((builder) =>
                {
                    builder.AddContent(12, DialogMessage);
                }));
                builder.CloseComponent();
                // This whitespace text node sits between the message and the button row and
                // carries over the spacing from the component's markup.
                builder.AddMarkupContent(13, "\r\n            ");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "d-flex justify-end gap-3");
                builder.OpenComponent<BrirobexButton>(16);
                builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClicked));
                builder.AddAttribute(18, "ChildContent", (RenderFragment)((builder) =>
                {
                    builder.AddContent(19, Resource.Cancel);
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(20, "\r\n                ");
                builder.OpenComponent<BrirobexButton>(21);
                builder.AddComponentParameter(22, "Type", ButtonType.SecondaryDestructive);
                builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnConfirmClicked));
                builder.AddAttribute(24, "ChildContent", (RenderFragment)((builder) =>
                {
                    builder.AddContent(25, Resource.Remove);
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }));
            __builder.CloseComponent();
        }

        private async Task OnCancelClicked()
        {
            // Setting only the local parameter would be overwritten when the parent re-renders, so
            // the value is also sent out through IsVisibleChanged to keep the two-way binding.
            IsVisible = false;

            await IsVisibleChanged.InvokeAsync(IsVisible);
        }

        private async Task OnConfirmClicked()
        {
            if (_confirming)
            {
                return;
            }
            _confirming = true;

            // The dialog stays open until the revert task completes, so the caller's work is
            // finished before the parent sees the dialog hidden.
            await RevertFunc.Invoke();

            await OnCancelClicked();

            // The flag is cleared only after closing finishes, so the guard still blocks clicks
            // during the close notification. If the same instance is reopened later, it accepts
            // Remove again.
            _confirming = false;
        }
    }
}
