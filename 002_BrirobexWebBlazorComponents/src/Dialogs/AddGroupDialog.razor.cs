/*
 * Renders an add-group dialog in code rather than markup. The dialog holds a form with a required
 * group-name field and two full-width buttons, Save and Cancel. The form reports its validity into
 * _isFormValid, and that value enables or disables Save. Save creates the group through the
 * injected service, closes the dialog, clears the name and passes the returned id to Added.
 * Visibility uses the IsVisible/IsVisibleChanged pair, so a parent can bind it two-way.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos.FarmContent;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class AddGroupDialog : ComponentBase
{
    /// <summary>
    /// Starts false, so Save stays disabled until MudForm first reports the form as valid through
    /// IsValidChanged.
    /// </summary>
    bool _isFormValid;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literal constants so the renderer can match frames between renders.
        // When adding frames, keep the numbers unique and increasing within each builder.
        builder.OpenElement(0, "div");
        builder.OpenComponent<BaseDialog>(2);
        builder.AddComponentParameter(3, "IsVisible", IsVisible);
        builder.AddComponentParameter(4, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(5, "Loading", false);
        builder.AddComponentParameter(6, "Heading", Resource.AddGroup);
        builder.AddComponentParameter(7, "HeaderStyle", "padding-left: 2rem; padding-top: 1.2rem; font-weight: 900; padding-right: 1rem");
        // Body is a RenderFragment parameter of BaseDialog, which is why it is passed as an
        // attribute with a lambda.
        builder.AddAttribute(8, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(9, "div");
            body.AddAttribute(10, "class", "d-flex flex-column gap-2 px-8 pb-8 dialog-body");
            body.OpenComponent<MudForm>(12);
            body.AddComponentParameter(13, "Class", "d-flex gap-4 flex-column");
            body.AddComponentParameter(14, "IsValid", _isFormValid);
            // Storing the reported validity through an EventCallback re-renders this component,
            // which updates the Disabled value passed to Save below.
            body.AddComponentParameter(15, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                _isFormValid = value;
            }));
            body.AddAttribute(16, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenComponent<MudTextField<string>>(17);
                form.AddComponentParameter(18, "Variant", Variant.Outlined);
                form.AddComponentParameter(19, "Label", Resource.GroupName);
                form.AddComponentParameter(20, "Required", true);
                // This validator, built with a limit of 50, decides field validity and so whether
                // Save is enabled.
                form.AddComponentParameter(21, "Validation", CommonValidators.RequiredStringWithMaxLengthValidator(50));
                form.AddComponentParameter(22, "Value", GroupName);
                form.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                {
                    GroupName = value;
                }));
                form.CloseComponent();

                form.OpenComponent<BrirobexButton>(25);
                form.AddComponentParameter(26, "FullWidth", true);
                form.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                form.AddComponentParameter(28, "Disabled", !_isFormValid);
                form.AddAttribute(29, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(30, Resource.Save);
                }));
                form.CloseComponent();

                form.OpenComponent<BrirobexButton>(32);
                form.AddComponentParameter(33, "Type", ButtonType.Secondary);
                form.AddComponentParameter(34, "FullWidth", true);
                // Cancel first sets the local flag so this component's own re-render hides the
                // dialog. It then notifies the parent.
                form.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    IsVisible = false;
                    await IsVisibleChanged.InvokeAsync(false);
                }));
                form.AddAttribute(36, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(37, Resource.Cancel);
                }));
                form.CloseComponent();
            }));
            body.CloseComponent();
            body.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public EventCallback<long> Added { get; set; }

    [Inject]
    private IPropertyGroupService GroupService { get; set; }

    private string GroupName { get; set; }

    /// <summary>
    /// Create, then close and reset, then report. The dialog closes and the name is cleared
    /// whatever result the service returns. Added fires only when the result is nonzero. For
    /// example, a result of 42 raises Added(42), and 0 raises nothing.
    /// </summary>
    private async Task Save()
    {
        var dto = new PropertyGroupUpsertDto
        {
            GroupName = GroupName
        };
        var result = await GroupService.CreateGroup(CompanyId, dto);
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
        // Clearing the name means a reopened dialog starts empty. Form validity is not reset here.
        GroupName = null;
        if (result != 0)
        {
            await Added.InvokeAsync(result);
        }
    }
}
