/*
 * Renders a confirmation dialog for deleting one property, building the markup inside an
 * EmptyBaseDialog with a RenderTreeBuilder. The parent controls visibility through the IsVisible
 * and IsVisibleChanged pair. Cancel and a successful delete both set IsVisible to false locally
 * and then report false through IsVisibleChanged. The Delete button runs DeleteProperty, which
 * asks the property settings service to delete PropertyId. On a true result it closes the dialog,
 * shows a success snackbar and raises OnDelete, while _isDeleting drives the button's spinner
 * during the call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{

    public class DeletePropertyDialog : ComponentBase
    {

        [Parameter]
        public bool IsVisible { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public EventCallback OnDelete { get; set; }
        [Inject]
        NavigationManager? NavigationManager { get; set; }

        [Inject]
        ISnackbar? Snackbar { get; set; }

        [Inject]
        private Services.Property.IPropertySettingsService PropertyService { get; set; }


        [Parameter]
        public long PropertyId { get; set; }

        /// <summary>
        /// True only from the start of DeleteProperty to the end of its finally block; each render
        /// passes the current value to the Delete button's Loading parameter.
        /// </summary>
        private bool _isDeleting = false;
        private string _dialogStyling = "border-radius: 12px;";

        /// <summary>
        /// The sequence numbers run from 0 to 48 and stay unique across the outer tree and every
        /// nested fragment, because Blazor's diffing matches frames between renders by these
        /// constants.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EmptyBaseDialog>(0);
            builder.AddComponentParameter(1, "IsVisible", IsVisible);
            // Hands the parent's callback to the base dialog, so visibility changes raised inside
            // EmptyBaseDialog reach the parent's bound value.
            builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
            builder.AddComponentParameter(3, "Style", _dialogStyling);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(5, "div");
                content.AddAttribute(6, "class", "d-flex align-center flex-column px-8 pb-8 dialog-width");

                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "d-flex flex-column align-center pt-6");
                content.OpenComponent<FeatureIcon>(9);
                content.AddComponentParameter(10, "Icon", "icon-trash-01");
                content.AddComponentParameter(11, "Color", IconColor.Error);
                content.CloseComponent();
                content.CloseElement();

                content.OpenComponent<MudText>(12);
                content.AddComponentParameter(13, "Class", "mt-4");
                content.AddComponentParameter(14, "Typo", Typo.h6);
                content.AddComponentParameter(15, "Align", Align.Center);
                content.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(17, "strong");
                    text.AddContent(18, Resource.DeleteProperty);
                    text.CloseElement();
                }));
                content.CloseComponent();

                content.OpenComponent<BrirobexText>(19);
                content.AddComponentParameter(20, "Class", "my-3 text-center");
                content.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, Resource.AreYouSureYouWantToDelete)));
                content.CloseComponent();

                content.OpenComponent<BrirobexText>(23);
                content.AddComponentParameter(24, "Class", "text-center");
                content.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, Resource.PropertyDeleteWarning)));
                content.CloseComponent();

                content.OpenComponent<BrirobexText>(27);
                content.AddComponentParameter(28, "Class", "mt-3 text-center");
                content.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, Resource.ThisActionCannotBeUndone)));
                content.CloseComponent();

                content.OpenElement(31, "div");
                content.AddAttribute(32, "class", "d-flex justify-space-between mt-6 buttons-width");

                content.OpenComponent<BrirobexButton>(33);
                content.AddComponentParameter(34, "Class", "mr-2");
                content.AddComponentParameter(35, "Type", ButtonType.Tertiary);
                content.AddComponentParameter(36, "Size", ButtonSize.Xl);
                content.AddComponentParameter(37, "FullWidth", true);
                // Sets the local IsVisible first so this component's next render passes false to
                // EmptyBaseDialog, then notifies the parent so its bound value matches; no service
                // call is made.
                content.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ => { IsVisible = false; await IsVisibleChanged.InvokeAsync(false); }));
                content.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, Resource.Cancel)));
                content.CloseComponent();

                content.OpenComponent<BrirobexButton>(41);
                content.AddComponentParameter(42, "Type", ButtonType.Destructive);
                content.AddComponentParameter(43, "Size", ButtonSize.Xl);
                content.AddComponentParameter(44, "FullWidth", true);
                content.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteProperty));
                // The value is read at render time. Blazor re-renders this component after the
                // first await of an EventCallback handler created with this as receiver, so the
                // spinner shows while the service call is pending.
                content.AddComponentParameter(46, "Loading", _isDeleting);
                content.AddAttribute(47, "ChildContent", (RenderFragment)(text => text.AddContent(48, Resource.Delete)));
                content.CloseComponent();

                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// A false result from the service leaves the dialog open with no message and no OnDelete
        /// call; only the loading flag is reset.
        /// </summary>
        private async Task DeleteProperty()
        {


            try
            {
                _isDeleting = true;
                if (await PropertyService.DeleteProperty(PropertyId))
                {
                    // The dialog is hidden and the parent notified before the snackbar is shown
                    // and OnDelete runs, so an OnDelete handler sees the dialog already closed.
                    IsVisible = false;
                    await IsVisibleChanged.InvokeAsync(false);
                    Snackbar.Add(Resource.PropertySuccessfullyDeleted, Severity.Success);

                    // OnDelete is optional and is invoked only when the parent attached a handler.
                    if (OnDelete.HasDelegate)
                    {
                        await OnDelete.InvokeAsync();
                    }
                }
            }
            finally
            {
                // Clears the loading flag even when the service call throws; the exception still
                // propagates to the caller.
                _isDeleting = false;
            }
        }
    }
}
