/*
 * Edits or removes one company member inside a BaseDialog. OnParametersSet copies the Member's
 * fields into private edit buffers that the inputs bind to, and HasChanges compares those buffers
 * with Member to enable Save. UpdateMemberDetails validates through the captured MudForm, sends
 * the buffers to the membership service, writes them back onto Member and notifies the parent.
 * Removing a member takes two steps: ShowRemoveMemberConfirmationDialog loads the properties that
 * list this member as contact and opens a nested ConfirmActionDialog, and confirming it calls
 * RemoveMemberFromCompany. Resending an invite changes the button text and disabled flag stored on
 * the member model itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class EditMemberDialog : ComponentBase
{
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public CompanyMemberModel Member { get; set; }
    [Parameter] public EventCallback MemberUpdated { get; set; }
    [Parameter] public EventCallback MemberDeleted { get; set; }
    
    [Inject] private IErrorService ErrorService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private IMembershipService MembershipService { get; set; }

    private UserInfoDto _loggedInUser;
    private MudForm _formRef;
    private bool _isFormValid;
    private bool _isConfirmDeleteDialogVisible;
    private string _deleteConfirmationDialogHeading;
    private List<PropertyTextDto> _propertiesForRemovedMemberContact;
    private bool _saving;
    private string _fullName;
    private string _jobTitle;
    private string _phonePrefix;
    private string _phoneNumber;

    /// <summary>
    /// Save stays disabled until a buffer differs from Member. For example, changing a job title
    /// from "Manager" to "Lead" enables it, and typing "Manager" back disables it again.
    /// </summary>
    private bool HasChanges =>
        _fullName != Member?.FullName || 
        _phonePrefix != Member?.PhoneCountryCode ||
        _phoneNumber != Member?.PhoneNumber ||
        _jobTitle != Member?.JobTitle;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // The parent's callback is passed straight through, so closing from BaseDialog notifies
        // the parent directly without going through this component.
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Loading", false);
        builder.AddComponentParameter(4, "Heading", Resources.Resource.EditMember);
        builder.AddAttribute(5, "Body", (RenderFragment)(body =>
        {
            body.OpenComponent<ConfirmActionDialog>(6);
            body.AddComponentParameter(7, "OnActionClicked", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveMemberFromCompany));
            body.AddComponentParameter(8, "Heading", _deleteConfirmationDialogHeading);
            body.AddComponentParameter(9, "IsVisible", _isConfirmDeleteDialogVisible);
            // Visibility of the nested confirmation dialog is kept only in this component.
            body.AddComponentParameter(10, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isConfirmDeleteDialogVisible = value; }));
            body.AddAttribute(11, "Body", (RenderFragment)BuildDeleteConfirmationBody);
            body.CloseComponent();

            body.OpenElement(19, "div");
            body.AddAttribute(20, "class", "d-flex flex-column px-10 pb-10 pt-7");
            // The form is built only when Member is set, because BuildFormContent reads Member
            // without a null check.
            if (Member != null)
            {
                body.OpenComponent<MudForm>(21);
                body.AddComponentParameter(22, "Class", "d-flex flex-column gap-3");
                body.AddComponentParameter(23, "IsValid", _isFormValid);
                body.AddComponentParameter(24, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => { _isFormValid = value; }));
                body.AddAttribute(25, "ChildContent", (RenderFragment)BuildFormContent);
                // _formRef is needed by UpdateMemberDetails to run Validate before saving.
                body.AddComponentReferenceCapture(71, form => _formRef = (MudForm)form);
                body.CloseComponent();
            }
            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void BuildDeleteConfirmationBody(RenderTreeBuilder body)
    {
        // This reads the list filled by ShowRemoveMemberConfirmationDialog. An empty list means
        // the member is contact for no property, so a plain confirmation is shown.
        if (!_propertiesForRemovedMemberContact.Any())
        {
            body.OpenComponent<BrirobexText>(12);
            body.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, Resources.Resource.RemoveMemberFromCompanyConfirmation)));
            body.CloseComponent();
            return;
        }

        // Only the alphabetically first property is named and the rest are counted. With
        // properties "B", "A" and "C", the first name is "A" and otherCount is 2, which selects
        // SpaceAndXOthers formatted with 2. A single property gives an empty suffix.
        var firstPropertyName = _propertiesForRemovedMemberContact.OrderBy(x => x.Name).First().Name;
        var otherCount = _propertiesForRemovedMemberContact.Count - 1;
        var spaceAndXOthers = otherCount switch
        {
            0 => string.Empty,
            1 => Resources.Resource.SpaceAndOneOther,
            _ => string.Format(Resources.Resource.SpaceAndXOthers, otherCount)
        };

        body.OpenComponent<BrirobexText>(15);
        body.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
            text.AddContent(17, string.Format(Resources.Resource.ByDeletingYouWillBecomePropertyContact, firstPropertyName, spaceAndXOthers))));
        body.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder form)
    {
        // Joined members get editable name and phone fields. For others the name is shown as plain
        // text, and only the job title can be edited.
        if (Member.IsJoined)
        {
            form.OpenComponent<BrirobexInput<string>>(26);
            form.AddComponentParameter(27, "Label", Resources.Resource.NameHeader);
            form.AddComponentParameter(28, "Required", true);
            form.AddComponentParameter(29, "Validation", CommonValidators.FullNameWithMaxLength());
            form.AddComponentParameter(30, "Value", _fullName);
            form.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _fullName = value; }));
            form.CloseComponent();

            form.OpenComponent<PhoneInput>(33);
            form.AddComponentParameter(34, "Label", Resources.Resource.PhoneNumber);
            form.AddComponentParameter(35, "Required", true);
            form.AddComponentParameter(36, "Prefix", _phonePrefix);
            form.AddComponentParameter(37, "PrefixChanged", EventCallback.Factory.Create<string>(this, value => { _phonePrefix = value; }));
            form.AddComponentParameter(38, "Number", _phoneNumber);
            form.AddComponentParameter(39, "NumberChanged", EventCallback.Factory.Create<string>(this, value => { _phoneNumber = value; }));
            form.CloseComponent();
        }
        else
        {
            form.OpenComponent<MudText>(40);
            form.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, Member.FullName)));
            form.CloseComponent();
        }

        form.OpenComponent<BrirobexInput<string>>(43);
        form.AddComponentParameter(44, "Label", Resources.Resource.JobTitleField);
        form.AddComponentParameter(45, "Required", true);
        // The validator caps the job title at 50 characters.
        form.AddComponentParameter(46, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(50));
        form.AddComponentParameter(47, "Value", _jobTitle);
        form.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _jobTitle = value; }));
        form.CloseComponent();

        form.OpenComponent<BrirobexButton>(50);
        form.AddComponentParameter(51, "FullWidth", true);
        form.AddComponentParameter(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateMemberDetails));
        form.AddComponentParameter(53, "Disabled", !HasChanges);
        form.AddComponentParameter(54, "Loading", _saving);
        form.AddAttribute(55, "ChildContent", (RenderFragment)(text => text.AddContent(56, Resources.Resource.Save)));
        form.CloseComponent();

        // Resend is offered only for pending members. Its disabled state and label come from the
        // member model, which UpdateResendInviteButton changes.
        if (Member.MembershipStatus == CompanyMembershipDisplayStatus.Pending)
        {
            form.OpenComponent<BrirobexButton>(57);
            form.AddComponentParameter(58, "Type", ButtonType.Secondary);
            form.AddComponentParameter(59, "FullWidth", true);
            form.AddComponentParameter(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ResendInvite(Member)));
            form.AddComponentParameter(61, "Disabled", Member.HasResentInvite);
            form.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, Member.ResendInviteButtonText)));
            form.CloseComponent();
        }

        // Only a company admin sees the remove button, and not on their own entry, matched by
        // email. It stays hidden until _loggedInUser has loaded.
        if (_loggedInUser != null && _loggedInUser.IsCompanyAdmin && _loggedInUser.Email != Member.Email)
        {
            form.OpenComponent<BrirobexButton>(64);
            form.AddComponentParameter(65, "Type", ButtonType.SecondaryDestructive);
            form.AddComponentParameter(66, "EndIcon", "icon-trash-01");
            form.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRemoveMemberConfirmationDialog));
            form.AddComponentParameter(68, "FullWidth", true);
            form.AddAttribute(69, "ChildContent", (RenderFragment)(text => text.AddContent(70, Resources.Resource.RemoveMemberFromCompany)));
            form.CloseComponent();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _loggedInUser = await UserService.GetLoggedInUserAsync(false);
    }

    protected override void OnParametersSet()
    {
        // This runs on every parameter update, so a parent re-render replaces unsaved edits with
        // the Member values.
        if (Member == null)
        {
            return;
        }

        _fullName = Member.FullName;
        _jobTitle = Member.JobTitle;
        _phoneNumber = Member.PhoneNumber;
        _phonePrefix = Member.PhoneCountryCode;
    }
    
    private async Task UpdateMemberDetails()
    {
        // Validation runs first, and _isFormValid, bound through IsValidChanged, decides whether
        // the save goes ahead.
        await _formRef.Validate();
        
        if (!_isFormValid) return;

        _saving = true;
        // The forced render lets the Save button show its loading state before the service call
        // starts.
        await InvokeAsync(StateHasChanged);

        var updateMemberDetailsDto = new UpdateCompanyMemberDetailsDto
        {
            FullName = _fullName,
            JobTitle = _jobTitle,
            PhoneNumber = $"{_phonePrefix} {_phoneNumber}"
        };
        
        await MembershipService.UpdateMember(CompanyId, Member.MembershipId, updateMemberDetailsDto);
        
        // Writing the saved values back onto the same Member instance makes HasChanges false
        // again, and the parent sees the new values through that shared object.
        Member.FullName = _fullName;
        Member.JobTitle = _jobTitle;
        Member.PhoneNumber = _phoneNumber;
        Member.PhoneCountryCode = _phonePrefix;

        await MemberUpdated.InvokeAsync();

        _saving = false;
        // Only the local parameter value is changed here to hide the dialog. IsVisibleChanged is
        // not invoked on this path.
        IsVisible = false;
        
        await InvokeAsync(StateHasChanged);
    }

    private async Task ResendInvite(CompanyMemberModel companyMemberModel)
    {
        // The button shows the sending text and is disabled for the whole call. Afterwards it
        // shows the resent text and stays disabled for this model.
        UpdateResendInviteButton(companyMemberModel, Resources.Resource.SendingButtonText, true);
        
        var response = await MembershipService.ResendInviteForMembership(CompanyId, companyMemberModel.MembershipId);

        // The invite is still reported as resent after the warning, which is shown only when the
        // SMS limit was exceeded.
        if (!response.WithinSmsLimit)
        {
            Snackbar.Add(Resources.Resource.SmsInviteLimitWarning, Severity.Warning);
        }
        
        UpdateResendInviteButton(companyMemberModel, Resources.Resource.InviteResent, true);
    }

    private async Task ShowRemoveMemberConfirmationDialog()
    {
        _propertiesForRemovedMemberContact = await PropertyService.GetPropertiesByContactCompanyMember(CompanyId, Member.MembershipId);
        // The heading warns about property contacts when the list has entries. Otherwise it uses
        // the generic delete header formatted with the lowercase word for member.
        _deleteConfirmationDialogHeading = _propertiesForRemovedMemberContact.Any()
            ? Resources.Resource.BeforeYouDelete
            : string.Format(Resources.Resource.DeleteDialogHeader, Resources.Resource.Member.ToLower());
        _isConfirmDeleteDialogVisible = true;
    }

    private async Task RemoveMemberFromCompany()
    {
        var response = await MembershipService.RemoveMembership(CompanyId, Member.MembershipId);
        
        // Any error codes go to ErrorService and MemberDeleted is not raised. Both dialogs are
        // hidden whether or not the removal succeeded.
        if(response.ErrorCodes.Any())
        {
            ErrorService.HandleAnyErrors(response);
        }
        else
        {
            await MemberDeleted.InvokeAsync();
        }
        
        _isConfirmDeleteDialogVisible = false;
        IsVisible = false;
    }
    
    /// <summary>
    /// Text and disabled state are stored on the CompanyMemberModel, so they last for as long as
    /// that object does. The render request is queued without being awaited.
    /// </summary>
    private void UpdateResendInviteButton(
        CompanyMemberModel companyMemberModel,
        string buttonText,
        bool disable)
    {
        companyMemberModel.ResendInviteButtonText = buttonText;
        companyMemberModel.HasResentInvite = disable;
        InvokeAsync(StateHasChanged);
    }
}
