/*
 * Runs a two-way dialog for inviting users to a company, either one at a time through a validated
 * form or in bulk from an uploaded CSV, and ends on a success page. PageState drives both
 * rendering and the Next and Cancel buttons; the embedded CsvUpload component can also change it
 * through PageStateChanged. The single path sends a CreatePreUserDto to IMembershipService, while
 * the bulk path validates rows locally, asks IBulkMembershipService for duplicates, then uploads
 * the file bytes. The _saving flag, set around both network calls, locks inputs, buttons and
 * closing, and swaps the Next label for a spinner.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions.Enumerables;
using BriroBex.Portable.Common.Models;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Users;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Uploads;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class InviteMemberDialog : ComponentBase
{
    #region Dependency injections
    [Inject]
    private IJSRuntime Js { get; set; }

    [Inject]
    private HttpClient HttpClient { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IBulkMembershipService BulkMembershipService { get; set; }

    [Inject]
    private IMembershipService MembershipService { get; set; }
    #endregion

    /// <summary>
    /// Replaced by the reference captured when the email input renders, so that
    /// InviteNewPreUserToCompany can re-run its validation after server errors arrive.
    /// </summary>
    private BrirobexInput<string> _emailInput = new();
    private string _fullName;
    private string _phoneCountryCode;
    private string _phoneNumber;
    private string _email;
    /// <summary>
    /// True only while an invite request is running; BuildRenderTree and
    /// RenderInviteSingleMemberFields read it to disable fields, buttons and closing.
    /// </summary>
    private bool _saving;

    #region Parameters
    private bool _isVisible;

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        // Blazor calls this setter on every parameter assignment, not only on change. Any
        // assignment of false returns the dialog to the single-member page and clears the form, so
        // the next opening starts fresh whether the parent or this component closed it.
        set
        {
            _isVisible = value;
            if (!_isVisible)
            {
                PageState = DialogState.InviteSingleMember;
                ResetForm();
            }
        }
    }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public List<CompanyMemberModel> Members { get; set; }

    [Parameter]
    public EventCallback InviteSent { get; set; }
    #endregion

    #region Properties
    /// <summary>
    /// Written here and by CsvUpload through PageStateChanged, so the two components share the flow
    /// between pages.
    /// </summary>
    private DialogState PageState { get; set; }

    private FileModel File { get; set; }

    /// <summary>
    /// Errors from the last single invite; the email validator receives them as extra errors, and
    /// setting Email to any value clears them.
    /// </summary>
    private List<ErrorCode> InviteSingleMemberServerErrors { get; set; }

    private CsvValidationModel<UserCsvRow> ValidationModel { get; set; }

    private bool IsFormValid { get; set; }

    private string Email
    {
        get => _email;
        // Clearing first means a server error such as an invalid address stops blocking the form
        // as soon as the user edits the email.
        set
        {
            InviteSingleMemberServerErrors = null;
            _email = value;
        }
    }

    private string NextButtonText => PageState == DialogState.Finish ? Resource.Finish : Resource.Next;

    private bool DisableNextOnInviteSingleMember => PageState == DialogState.InviteSingleMember && !IsFormValid;

    /// <summary>
    /// The UploadCsv page always blocks Next; the move to UploadCsvValidation has to come from
    /// CsvUpload. On that page Next is blocked only when ValidRows is empty; a null ValidationModel
    /// gives null == 0, which is false, so Next stays enabled.
    /// </summary>
    private bool DisableNextOnCsvUpload => PageState == DialogState.UploadCsv ||
        (PageState == DialogState.UploadCsvValidation && ValidationModel?.ValidRows.Count == 0);
    #endregion

    #region Methods

    #region Rendering
    /// <summary>
    /// Builds the markup by hand, so every sequence number must stay fixed for its position for
    /// Blazor's diffing to match frames between renders. A close from BaseIconDialog goes to the
    /// parent through IsVisibleChanged, and the reset in the IsVisible setter runs once the parent
    /// passes false back.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseIconDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Icon", "icon-user-plus-01");
        builder.AddComponentParameter(4, "Heading", PageState != DialogState.Finish ? Resource.InviteUsers : Resource.UserInviteSuccessHeading);
        builder.AddComponentParameter(5, "Subheading", PageState != DialogState.Finish ? Resource.InviteUsersDescription : Resource.UserInviteSuccessSubHeading);
        builder.AddComponentParameter(6, "DisplayAvatars", PageState == DialogState.Finish);
        builder.AddComponentParameter(7, "HorizontallyAlignHeading", PageState == DialogState.Finish);
        // The dialog cannot be dismissed while a request is running, which keeps _saving and
        // PageState from being reset mid-call.
        builder.AddComponentParameter(8, "DisableClose", _saving);
        builder.AddComponentParameter(9, "ContainerStyle", "max-width: 400px;");
        builder.AddComponentParameter(10, "Content", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", PageState != DialogState.Finish ? "pt-8" : "pt-3");
        builder.AddAttribute(2, "style", "max-width: 450px");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex flex-column gap-3");

        // The template hint sits above the upload area only on the UploadCsv page; on the
        // single-member page it appears below CsvUpload instead.
        if (PageState == DialogState.UploadCsv)
        {
            builder.OpenRegion(5);
            RenderTemplateDescription(builder, "display: inline-block; position:  relative; top: 7px;");
            builder.CloseRegion();
        }

        // Rendered on every page, so the upload component chooses what to show from the PageState
        // it receives. After a file is parsed, CsvUtils.ValidateUserInviteCsv checks the rows, and
        // its result is then passed to CheckExistingUsers.
        builder.OpenComponent<CsvUpload<UserCsvRow>>(6);
        builder.AddComponentParameter(7, "CsvValidationFunc", new Func<List<UserCsvRow>, CsvValidationModel<UserCsvRow>>(CsvUtils.ValidateUserInviteCsv));
        builder.AddComponentParameter(8, "CsvValidationComplete", EventCallback.Factory.Create<CsvValidationModel<UserCsvRow>>(this, CheckExistingUsers));
        builder.AddComponentParameter(9, "UploadErrorPromptSingular", Resource.UserCsvUploadErrorPromptSingluar);
        builder.AddComponentParameter(10, "UploadErrorPromptPlural", Resource.UserCsvUploadErrorPromptPlural);
        builder.AddComponentParameter(11, "File", File);
        builder.AddComponentParameter(12, "FileChanged", EventCallback.Factory.Create<FileModel>(this, value => File = value));
        builder.AddComponentParameter(13, "ValidationModel", ValidationModel);
        builder.AddComponentParameter(14, "ValidationModelChanged", EventCallback.Factory.Create<CsvValidationModel<UserCsvRow>>(this, value => ValidationModel = value));
        builder.AddComponentParameter(15, "PageState", PageState);
        builder.AddComponentParameter(16, "PageStateChanged", EventCallback.Factory.Create<DialogState>(this, value => PageState = value));
        builder.CloseComponent();

        if (PageState == DialogState.InviteSingleMember)
        {
            builder.OpenRegion(17);
            RenderTemplateDescription(builder, "display: inline-block; position:  relative; top: 6px;");
            builder.CloseRegion();

            builder.OpenComponent<BrirobexButton>(18);
            builder.AddComponentParameter(19, "Type", ButtonType.PrimaryLink);
            builder.AddComponentParameter(20, "Class", "mt-n2");
            builder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickUploadFile));
            builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(0, "span");
                content.OpenElement(1, "strong");
                content.OpenComponent<MudIcon>(2);
                content.AddComponentParameter(3, "Icon", "icon-upload-03");
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
                content.OpenElement(4, "span");
                content.OpenElement(5, "strong");
                content.AddContent(6, Resource.UploadCsv);
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();

            // MudForm reports its validity through IsValidChanged into IsFormValid, which
            // DisableNextOnInviteSingleMember and InviteNewPreUserToCompany both read.
            builder.OpenComponent<MudForm>(23);
            builder.AddComponentParameter(24, "Class", "d-flex flex-column gap-3 mb-5");
            builder.AddComponentParameter(25, "IsValid", IsFormValid);
            builder.AddComponentParameter(26, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => IsFormValid = value));
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)RenderInviteSingleMemberFields);
            builder.CloseComponent();
        }

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "d-flex gap-3");

        // The Finish page has no Cancel, leaving only the button that closes the dialog.
        if (PageState != DialogState.Finish)
        {
            builder.OpenComponent<BrirobexButton>(30);
            builder.AddComponentParameter(31, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(32, "FullWidth", true);
            builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddComponentParameter(34, "Disabled", _saving);
            builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Cancel)));
            builder.CloseComponent();
        }

        builder.OpenComponent<BrirobexButton>(36);
        builder.AddComponentParameter(37, "FullWidth", true);
        builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
        // Blocked while saving, while the single form is invalid, on the bare upload page, or when
        // a validated CSV has no valid rows.
        builder.AddComponentParameter(39, "Disabled", _saving || DisableNextOnInviteSingleMember || DisableNextOnCsvUpload);
        builder.AddComponentParameter(40, "ChildContent", (RenderFragment)RenderNextButtonContent);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Callers pass slightly different vertical offsets (7px on the upload page, 6px on the form
    /// page) so the inline template link lines up with the surrounding text.
    /// </summary>
    private void RenderTemplateDescription(RenderTreeBuilder builder, string buttonStyle)
    {
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "UseMarkupStyling", true);
        builder.AddComponentParameter(2, "Color", FontColor.Gray600);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            // Wrapping the resource in MarkupString renders it as HTML rather than escaped text.
            content.AddContent(0, new MarkupString(Resource.InviteUserTemplateDescriptionMarkup));
            content.AddContent(1, " ");
            content.OpenComponent<BrirobexButton>(2);
            content.AddComponentParameter(3, "Type", ButtonType.PrimaryLink);
            content.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadTemplate));
            content.AddComponentParameter(5, "ButtonClass", "mt-n2");
            content.AddComponentParameter(6, "Style", buttonStyle);
            content.AddComponentParameter(7, "ChildContent", (RenderFragment)(label =>
            {
                label.OpenElement(0, "div");
                label.AddAttribute(1, "style", "font-weight: var(--font-weight-semi-bold);");
                label.AddContent(2, Resource.Template.ToLower() + ".");
                label.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderInviteSingleMemberFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexInput<string>>(0);
        builder.AddComponentParameter(1, "Label", Resource.EmailAddress);
        builder.AddComponentParameter(2, "Required", true);
        builder.AddComponentParameter(3, "Placeholder", Resource.EmailAddress);
        // The email is valid only if it passes the format check and InviteSingleMemberServerErrors
        // adds no error, so a server rejection is shown on this field.
        builder.AddComponentParameter(4, "Validation", CommonValidators.ValidateIncludingExtraErrors(CommonValidators.Email(), InviteSingleMemberServerErrors));
        builder.AddComponentParameter(5, "Immediate", true);
        builder.AddComponentParameter(6, "Disabled", _saving);
        builder.AddComponentParameter(7, "Value", Email);
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Email = value));
        builder.AddComponentReferenceCapture(9, component => _emailInput = (BrirobexInput<string>)component);
        builder.CloseComponent();

        builder.OpenComponent<BrirobexInput<string>>(10);
        builder.AddComponentParameter(11, "Label", Resource.Name);
        builder.AddComponentParameter(12, "Required", true);
        builder.AddComponentParameter(13, "Placeholder", Resource.Name);
        builder.AddComponentParameter(14, "Immediate", true);
        builder.AddComponentParameter(15, "Disabled", _saving);
        builder.AddComponentParameter(16, "Validation", CommonValidators.FullNameWithMaxLength());
        builder.AddComponentParameter(17, "Value", _fullName);
        builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _fullName = value));
        builder.CloseComponent();

        builder.OpenComponent<PhoneInput>(19);
        builder.AddComponentParameter(20, "Label", Resource.PhoneNumber);
        builder.AddComponentParameter(21, "Required", true);
        builder.AddComponentParameter(22, "Placeholder", Resource.PhoneNumber);
        builder.AddComponentParameter(23, "Immediate", true);
        builder.AddComponentParameter(24, "Disabled", _saving);
        // Country code and number are kept apart here and joined with one space when the DTO is
        // built.
        builder.AddComponentParameter(25, "Prefix", _phoneCountryCode);
        builder.AddComponentParameter(26, "PrefixChanged", EventCallback.Factory.Create<string>(this, value => _phoneCountryCode = value));
        builder.AddComponentParameter(27, "Number", _phoneNumber);
        builder.AddComponentParameter(28, "NumberChanged", EventCallback.Factory.Create<string>(this, value => _phoneNumber = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// While saving, the spinner replaces the label and the method returns early, so the text frame
    /// at sequence 5 is skipped.
    /// </summary>
    private void RenderNextButtonContent(RenderTreeBuilder builder)
    {
        if (_saving)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-center");
            builder.OpenComponent<CssLoadingSpinner>(2);
            builder.AddComponentParameter(3, "Size", FontSize.Large);
            builder.AddComponentParameter(4, "Color", "var(--web-gray-500)");
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.AddContent(5, NextButtonText);
    }
    #endregion

    #region Events
    /// <summary>
    /// The service result replaces the model that CsvUpload passed in, so ValidRows and
    /// DisableNextOnCsvUpload reflect the duplicate check, not only the local row validation.
    /// </summary>
    private async Task CheckExistingUsers(CsvValidationModel<UserCsvRow> validationModel)
    {
        ValidationModel = await BulkMembershipService.GetDuplicateUsersForBulkInvite(CompanyId, validationModel);
    }

    /// <summary>
    /// UploadCsv has no case, because Next is disabled on that page; Finish closes the dialog, and
    /// the IsVisible setter resets it.
    /// </summary>
    private async Task Next()
    {
        switch (PageState)
        {
            case DialogState.InviteSingleMember:
                await InviteNewPreUserToCompany();
                break;
            case DialogState.UploadCsvValidation:
                await BulkInviteUsers();
                break;
            case DialogState.Finish:
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
                break;
        }
    }

    /// <summary>
    /// On the upload page, Cancel only returns to the single-member form; on every other page it
    /// closes, and the IsVisible setter resets the form before the parent is told.
    /// </summary>
    private async Task Cancel()
    {
        switch (PageState)
        {
            case DialogState.InviteSingleMember:
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
                break;
            case DialogState.UploadCsv:
                PageState = DialogState.InviteSingleMember;
                break;
            default:
                IsVisible = false;
                await IsVisibleChanged.InvokeAsync(false);
                break;
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// Splits the full name with NameUtils and joins the phone parts, so prefix "+1" and number
    /// "5550100" become "+1 5550100". Returns at once when the form is invalid, which also guards a
    /// Next click that arrives before the button is disabled.
    /// </summary>
    private async Task InviteNewPreUserToCompany()
    {
        if (!IsFormValid)
        {
            return;
        }

        _saving = true;

        NameUtils.GetFirstAndLastFromFullName(_fullName, out string firstName, out string lastName);
        CreatePreUserDto dto = new()
        {
            Email = Email,
            FirstName = firstName,
            LastName = lastName,
            PhoneNumber = $"{_phoneCountryCode} {_phoneNumber}"
        };
        Response<CompanyMemberInviteResponseDto> response = await MembershipService.InviteToCompany(dto, CompanyId);

        // On success the invited member is added to the parent's Members list instance directly. A
        // warning appears if no SMS went out, InviteSent is raised, and the dialog moves to
        // Finish.
        if (response.ErrorCodes.IsEmpty())
        {
            var invitedMember = response.Content.InvitedMember;
            if(!response.Content.SmsWasSent)
            {
                Snackbar.Add(Resource.SmsInviteLimitWarning,Severity.Warning);
            }
            Members.Add(invitedMember.ToModel());
            await InviteSent.InvokeAsync();
            PageState = DialogState.Finish;
        }
        else if (response.ErrorCodes.Contains(ErrorCode.InvalidEmailAddress) ||
            response.ErrorCodes.Contains(ErrorCode.FailedSmsInvite))
        {
            // The errors are stored and the component re-renders so the email input receives a
            // validator built with the new list, and only then is the input re-validated to show
            // the message.
            InviteSingleMemberServerErrors = response.ErrorCodes;
            await InvokeAsync(StateHasChanged);
            await _emailInput.Validate();
        }
        else
        {
            // Any other error code shows only a general error snackbar and leaves the form as it
            // is.
            Snackbar.Add(ErrorCode.GeneralServerError.GetLocalizedDescription(), Severity.Error);
        }

        // Cleared on each normal return after the request, whatever the outcome, so the user can
        // edit and retry.
        _saving = false;
    }

    /// <summary>
    /// Uploads the original file bytes rather than only the validated rows. The dialog moves to
    /// Finish only when the call succeeds; a failure is shown by the service's error handling.
    /// </summary>
    private async Task BulkInviteUsers()
    {
        // A null result from BulkInvite counts as failure: the dialog stays on the validation page
        // and InviteSent is not raised.
        _saving = true;
        if (await BulkMembershipService.BulkInvite(CompanyId, File.GetBytes()) != null)
        {
            await InviteSent.InvokeAsync();
            PageState = DialogState.Finish;
        }
        _saving = false;
    }

    /// <summary>
    /// Email is set through its property so that stored server errors are cleared along with the
    /// fields.
    /// </summary>
    private void ResetForm()
    {
        _fullName = "";
        _phoneNumber = "";
        Email = "";
        _phoneCountryCode = "";
    }

    /// <summary>
    /// Fetches the template as a static asset of this component library, then hands the bytes to a
    /// JavaScript download helper so the browser saves it under the same file name.
    /// </summary>
    private async Task DownloadTemplate()
    {
        var template = await HttpClient.GetByteArrayAsync("_content/Brirobex.WebBlazor.Components/csvs/UserInviteTemplate.csv");
        await (await DownloadFileWrapper.CreateInstance(Js)).DownloadAs("UserInviteTemplate.csv", template);
    }

    /// <summary>
    /// Only switches the page; CsvUpload then renders its upload state from the new PageState.
    /// </summary>
    private void ClickUploadFile(Microsoft.AspNetCore.Components.Web.MouseEventArgs obj)
    {
        PageState = DialogState.UploadCsv;
    }
    #endregion
    #endregion
}
