/*
 * Confirmation dialog for removing a managing company from a property, built on EmptyBaseDialog.
 * BuildRenderTree passes visibility, the local loading flag and a fixed rounded-corner style.
 * RenderDialogContent shows a skeleton while _isLoading is true and otherwise shows a trash icon,
 * a formatted title and warning, and Cancel and Remove buttons. Cancel only closes the dialog.
 * Remove first hands ManagingCompany to OnRemove and then requests closing through
 * IsVisibleChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Companies;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class RemoveManagingCompanyFromPropertyDialog : ComponentBase
{
    [Parameter]
    public bool IsVisible { get; set; }
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter]
    public EventCallback<CompanyNameDto> OnRemove { get; set; }
    /// <summary>
    /// Must be non-null whenever the normal body renders, since its Name is read for both the title
    /// and the warning text.
    /// </summary>
    [Parameter]
    public CompanyNameDto ManagingCompany { get; set; }

    /// <summary>
    /// Passed to the base dialog's Style parameter on every render.
    /// </summary>
    private string _dialogStyling = "border-radius: 12px;";
    /// <summary>
    /// Passed to the base dialog as Loading, and also switches this component's body between the
    /// skeleton and the normal content.
    /// </summary>
    private bool _isLoading = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Loading", _isLoading);
        builder.AddComponentParameter(4, "Style", _dialogStyling);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderDialogContent);
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center flex-column px-8 pb-8 dialog-width");

        // The 455 by 300 skeleton replaces the whole body, buttons included, so neither Cancel nor
        // Remove can be clicked while loading.
        if (_isLoading)
        {
            builder.OpenComponent<MudBlazor.MudSkeleton>(2);
            builder.AddComponentParameter(3, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
            builder.AddComponentParameter(4, "Animation", MudBlazor.Animation.Wave);
            builder.AddComponentParameter(5, "Width", "455");
            builder.AddComponentParameter(6, "Height", "300");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex flex-column align-center pt-6");
            builder.OpenComponent<FeatureIcon>(9);
            builder.AddComponentParameter(10, "Icon", "icon-trash-01");
            builder.AddComponentParameter(11, "Color", BriroBex.Portable.Common.Enums.IconColor.Error);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<BrirobexText>(12);
            builder.AddComponentParameter(13, "Class", "my-4 text-center");
            builder.AddComponentParameter(14, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(15, "Size", FontSize.Heading6);
            // The company name fills the placeholder in the localized format string; the warning
            // below uses the same pattern.
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(content => content.AddContent(0, string.Format(Resource.RemoveItem, ManagingCompany.Name))));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(17);
            builder.AddComponentParameter(18, "Class", "text-center");
            builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, string.Format(Resource.RemoveManagingCompanyWarning, ManagingCompany.Name))));
            builder.CloseComponent();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "d-flex justify-space-between mt-6 buttons-width");

            builder.OpenComponent<BrirobexButton>(22);
            builder.AddComponentParameter(23, "Class", "mr-2");
            builder.AddComponentParameter(24, "Type", ButtonType.Tertiary);
            builder.AddComponentParameter(25, "Size", ButtonSize.Xl);
            builder.AddComponentParameter(26, "FullWidth", true);
            // Cancel clears the local flag and invokes IsVisibleChanged, so a parent binding
            // IsVisible receives the closed state.
            builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async _ => { IsVisible = false; await IsVisibleChanged.InvokeAsync(false); }));
            builder.AddComponentParameter(28, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Cancel)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexButton>(29);
            builder.AddComponentParameter(30, "Type", ButtonType.Destructive);
            builder.AddComponentParameter(31, "Size", ButtonSize.Xl);
            builder.AddComponentParameter(32, "FullWidth", true);
            // Bound to a Task-returning method, so the EventCallback awaits the removal before
            // this component re-renders.
            builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveManagingCompany));
            builder.AddComponentParameter(34, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Remove)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// OnRemove is awaited before the close is requested, so the parent finishes handling the
    /// removal first. If OnRemove throws, IsVisibleChanged is never invoked and the dialog stays
    /// open. Unlike Cancel, this path leaves the local IsVisible unchanged, so the dialog hides
    /// only once the parent passes false back.
    /// </summary>
    private async Task RemoveManagingCompany()
    {
        await OnRemove.InvokeAsync(ManagingCompany);
        await IsVisibleChanged.InvokeAsync(false);
    }
}
