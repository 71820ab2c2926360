/*
 * Runs an add-contractor wizard as a dialog whose markup is built by hand in BuildRenderTree, with
 * PageState deciding the heading, subheading, inputs, button label and validation rule shown.
 * There are two paths. The user can pick a company from a server search and add a note, then
 * AddContractor is called. Or the user enters an email and company name, then optional details; a
 * pre-company is created through PreCompanyService and then passed to AddContractor. Next and Back
 * move between states. Every time IsVisible goes from false to true, OnParametersSet resets all
 * entered data. The added contractor's id is kept so the last step can navigate to it, and the
 * parent is told through OnContractorAdded.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Contractors;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Contractors;

public class AddContractorDialog : ComponentBase
{
    /// <summary>
    /// Passed by SearchFunc to SearchAvailableContractors on every search, together with the search
    /// text and ForCompanyId.
    /// </summary>
    private const int MaxItems = 30;
    
    /// <summary>
    /// Steps of the wizard. The existing-company path runs SelectExistingCompany, then AddNote,
    /// then Finish. The invite path runs SelectExistingCompany, then SendInvite through the inline
    /// link, then AddAdditionalInfo, then Finish.
    /// </summary>
    private enum ContractorDialogState
    {
        SelectExistingCompany,
        AddNote,
        SendInvite,
        AddAdditionalInfo,
        Finish
    };

    /// <summary>
    /// The one piece of state that every computed label, validation flag and render branch reads.
    /// Reset sets it back to SelectExistingCompany each time the dialog opens.
    /// </summary>
    private ContractorDialogState PageState { get; set; }

    /// <summary>
    /// The default arm covers values outside the declared states and falls back to the first step's
    /// heading.
    /// </summary>
    private string Heading =>
        PageState switch
        {
            ContractorDialogState.SelectExistingCompany => Resource.AddAContractor,
            ContractorDialogState.AddNote => Resource.AddANote,
            ContractorDialogState.SendInvite => Resource.SendAnInvite,
            ContractorDialogState.AddAdditionalInfo => Resource.AddAdditionalInfo,
            ContractorDialogState.Finish => Resource.YouveInvitedYourContractor,
            _ => Resource.AddAContractor
        };

    private string Subheading =>
        PageState switch
        {
            ContractorDialogState.SelectExistingCompany => Resource.FindAndAddAContractorToYourCommunity,
            ContractorDialogState.AddNote => Resource.AddANoteSubheading,
            ContractorDialogState.SendInvite => Resource.InviteYourContractorToBrirobex,
            ContractorDialogState.AddAdditionalInfo => Resource.AddAdditionalInfoSubheading,
            ContractorDialogState.Finish => Resource.YouveInvitedYourContractorSubheading,
            _ => Resource.FindAndAddAContractorToYourCommunity
        };

    /// <summary>
    /// On SelectExistingCompany the label is "Add", but pressing it only moves to AddNote. The
    /// service call happens on the next press, labelled "Invite".
    /// </summary>
    private string NextButtonText =>
        PageState switch
        {
            ContractorDialogState.SelectExistingCompany => Resource.Add,
            ContractorDialogState.AddNote => Resource.Invite,
            ContractorDialogState.SendInvite => Resource.Next,
            ContractorDialogState.AddAdditionalInfo => Resource.Invite,
            ContractorDialogState.Finish => Resource.SeeContractor,
            _ => Resource.Next
        };

    /// <summary>
    /// Used as the inviting company in both AddContractor calls, as the owner in CreatePreCompany
    /// and SearchAvailableContractors, and in the contractor page URL.
    /// </summary>
    [Parameter] public long ForCompanyId { get; set; }

    /// <summary>
    /// Also written by this component around service calls. While true, every button is disabled
    /// and the Next button shows a spinner.
    /// </summary>
    [Parameter] public bool Loading { get; set; }

    /// <summary>
    /// Receives the ContractorDto returned by AddContractor after a successful add on either path.
    /// </summary>
    [Parameter] public EventCallback<ContractorDto> OnContractorAdded { get; set; }

    /// <summary>
    /// Each flag below is false outside its own state, so only the current step's rule can disable
    /// Next. For example, on SendInvite with an invalid email, DisableNextOnInvite is true and the
    /// others are false, so Next is disabled.
    /// </summary>
    private bool DisableNextOnValidation =>
        DisableOnSelectExistingCompany ||
        DisableNextOnInvite ||
        DisableNextOnAddNote ||
        DisableNextOnAddAdditionalInfo;

    /// <summary>
    /// The first step cannot advance until a company has been picked from the search.
    /// </summary>
    private bool DisableOnSelectExistingCompany =>
        PageState == ContractorDialogState.SelectExistingCompany && _selectedCompany == null;

    /// <summary>
    /// The validators return null for valid input and a message otherwise. Both a valid email and a
    /// company name of at most 100 characters are required.
    /// </summary>
    private bool DisableNextOnInvite => PageState == ContractorDialogState.SendInvite && (
        CommonValidators.Email().Invoke(_preCompanyCreateDto.Email) != null ||
        CommonValidators.RequiredStringWithMaxLengthValidator(100).Invoke(_preCompanyCreateDto.CompanyName) != null);

    /// <summary>
    /// The note may be empty but is limited to 2000 characters.
    /// </summary>
    private bool DisableNextOnAddNote => PageState == ContractorDialogState.AddNote &&
                                         CommonValidators.OptionalStringWithMaxLengthValidator(2000)
                                             .Invoke(_noteText) != null;

    /// <summary>
    /// All three fields are optional. Each one is checked only against its length or phone format
    /// rule, and PhoneCountryCode is not checked.
    /// </summary>
    private bool DisableNextOnAddAdditionalInfo => PageState == ContractorDialogState.AddAdditionalInfo && (
        CommonValidators.OptionalNameWithMaxLengthValidator(100).Invoke(_preCompanyCreateDto.FullName) != null ||
        CommonValidators.OptionalStringWithMaxLengthValidator(2000).Invoke(_noteText) != null ||
        CommonValidators.OptionalPhoneNumberValidator().Invoke(_preCompanyCreateDto.PhoneNumber) != null);

    private ProxyCompanyDto _selectedCompany;

    /// <summary>
    /// Setting a new company clears _warningText, so an "already exists" warning from an earlier
    /// attempt goes away once the choice changes.
    /// </summary>
    private ProxyCompanyDto SelectedCompany
    {
        get => _selectedCompany;
        set
        {
            _selectedCompany = value;
            _warningText = "";
        }
    }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IErrorService ErrorService { get; set; }
    [Inject] private IPreCompanyService PreCompanyService { get; set; }
    [Inject] private ICompanyContractorService CompanyContractorService { get; set; }

    /// <summary>
    /// Shared by the AddNote and AddAdditionalInfo steps. Both paths send it as the contractor
    /// Note, and the invite path also copies it into _preCompanyCreateDto.
    /// </summary>
    private string _noteText;

    /// <summary>
    /// Bound to the search box so the typed text survives re-renders and a return to the first
    /// step.
    /// </summary>
    private string _searchText;

    /// <summary>
    /// Wraps all content in BaseIconDialog. The avatars and centred heading are shown only on the
    /// Finish step.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseIconDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // Forwards visibility changes raised by the dialog to this component's own
        // IsVisibleChanged parameter.
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Icon", "icon-user-plus-01");
        builder.AddComponentParameter(4, "Heading", Heading);
        builder.AddComponentParameter(5, "Subheading", Subheading);
        builder.AddComponentParameter(6, "DisplayAvatars", PageState == ContractorDialogState.Finish);
        builder.AddComponentParameter(7, "HorizontallyAlignHeading", PageState == ContractorDialogState.Finish);
        builder.AddComponentParameter(8, "InnerContainerClass", "gap-4");
        builder.AddComponentParameter(9, "ContainerStyle", "max-width: min(400px, calc(100vw - 32px)); width: 400px;");
        // The child content delegates to BuildDialogContent, which reads PageState each time the
        // dialog renders its body.
        builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the inputs for the current step and then a shared button row. The Finish step has no
    /// inputs, only the buttons.
    /// </summary>
    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        switch (PageState)
        {
            case ContractorDialogState.SelectExistingCompany:
                builder.OpenComponent<BrirobexSelect<ProxyCompanyDto>>(11);
                // Text shown for a selected company.
                builder.AddComponentParameter(12, "ToStringFunc", new Func<ProxyCompanyDto, string>(c => c.Name));
                // Each search asks the server for matches through SearchFunc.
                builder.AddComponentParameter(13, "GetServerData", new Func<string, Task<List<ProxyCompanyDto>>>(SearchFunc));
                builder.AddComponentParameter(14, "Placeholder", Resource.SearchCompany);
                builder.AddComponentParameter(15, "Searchable", true);
                builder.AddComponentParameter(16, "IsWizardStyle", true);
                builder.AddComponentParameter(17, "Class", "mt-4 mb-8");
                builder.AddComponentParameter(18, "InputValue", _searchText);
                builder.AddComponentParameter(19, "InputValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _searchText = value));
                // Two-way binding. Changes go through the SelectedCompany setter so that the
                // warning is cleared.
                builder.AddComponentParameter(20, "SelectedItem", _selectedCompany);
                builder.AddComponentParameter(21, "SelectedItemChanged",
                    EventCallback.Factory.Create<ProxyCompanyDto>(this, value => SelectedCompany = value));
                // Item template for each search result. A company without an avatar gets an empty
                // Uri.
                builder.AddAttribute(22, "ChildContent", (RenderFragment<ProxyCompanyDto>)(company => itemBuilder =>
                {
                    itemBuilder.OpenComponent<CompanyListItem>(23);
                    itemBuilder.AddComponentParameter(24, "Name", company.Name);
                    itemBuilder.AddComponentParameter(25, "Uri", company.Avatar?.Uri ?? "");
                    itemBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // The "can't find your contractor" line, with an inline link button that switches
                // to the invite path.
                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "align-self-center");
                builder.OpenComponent<BrirobexText>(30);
                builder.AddComponentParameter(31, "Size", FontSize.TextSm);
                builder.AddComponentParameter(32, "Weight", FontWeight.Medium);
                builder.AddComponentParameter(33, "Color", (FontColor?)FontColor.Secondary);
                builder.AddAttribute(34, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(35, Resource.CantFindYourContractor);
                    textBuilder.OpenComponent<BrirobexButton>(37);
                    textBuilder.AddComponentParameter(38, "Type", ButtonType.PrimaryLink);
                    textBuilder.AddComponentParameter(39, "OnClick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, ClickSendAnInvite));
                    textBuilder.AddComponentParameter(40, "Style", "display: inline-block; position:  relative; top: -1px;");
                    textBuilder.AddComponentParameter(41, "Size", ButtonSize.Md);
                    textBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.OpenElement(43, "div");
                        buttonBuilder.AddAttribute(44, "style", "font-weight: var(--font-weight-semi-bold);");
                        buttonBuilder.AddContent(46, Resource.SendAnInvite);
                        buttonBuilder.CloseElement();
                    }));
                    textBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                break;
            case ContractorDialogState.AddNote:
                builder.OpenComponent<BrirobexInput<string>>(47);
                builder.AddComponentParameter(48, "Placeholder", Resource.WriteYourMessageHereOptional);
                // This is the same rule DisableNextOnAddNote uses, so the inline error and the
                // disabled Next button agree.
                builder.AddComponentParameter(49, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(2000));
                builder.AddComponentParameter(50, "Lines", 6);
                builder.AddComponentParameter(51, "AutoGrow", true);
                builder.AddComponentParameter(52, "Class", "my-4");
                builder.AddComponentParameter(53, "Value", _noteText);
                builder.AddComponentParameter(54, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _noteText = value));
                builder.CloseComponent();
                // The warning appears only on this step. It is set by SelectExistingCompany when
                // the contractor already exists, and the wizard then stays here.
                if (!string.IsNullOrEmpty(_warningText))
                {
                    builder.OpenComponent<BrirobexText>(127);
                    builder.AddComponentParameter(128, "Size", FontSize.TextSm);
                    builder.AddAttribute(129, "ChildContent", (RenderFragment)(b => b.AddContent(130, _warningText)));
                    builder.CloseComponent();
                }
                break;
            case ContractorDialogState.SendInvite:
                builder.OpenComponent<BrirobexInput<string>>(55);
                builder.AddComponentParameter(56, "Label", Resource.ContactEmail);
                builder.AddComponentParameter(57, "Placeholder", Resource.EnterContactEmail);
                builder.AddComponentParameter(58, "Validation", CommonValidators.Email());
                builder.AddComponentParameter(59, "Required", true);
                builder.AddComponentParameter(60, "Class", "mt-4");
                // The invite fields write straight into _preCompanyCreateDto, which
                // CreatePreCompany later sends.
                builder.AddComponentParameter(61, "Value", _preCompanyCreateDto.Email);
                builder.AddComponentParameter(62, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _preCompanyCreateDto.Email = value));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexInput<string>>(64);
                builder.AddComponentParameter(65, "Label", Resource.CompanyName);
                builder.AddComponentParameter(66, "Placeholder", Resource.EnterCompanyName);
                builder.AddComponentParameter(67, "Validation", CommonValidators.RequiredStringWithMaxLengthValidator(100));
                builder.AddComponentParameter(68, "Required", true);
                builder.AddComponentParameter(69, "Immediate", true);
                builder.AddComponentParameter(70, "Class", "mb-8");
                builder.AddComponentParameter(71, "Value", _preCompanyCreateDto.CompanyName);
                builder.AddComponentParameter(72, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _preCompanyCreateDto.CompanyName = value));
                builder.CloseComponent();
                break;
            case ContractorDialogState.AddAdditionalInfo:
                builder.OpenComponent<BrirobexInput<string>>(73);
                builder.AddComponentParameter(74, "Label", Resource.ContactNameOptional);
                builder.AddComponentParameter(75, "Placeholder", Resource.EnterContactName);
                builder.AddComponentParameter(76, "Validation", CommonValidators.OptionalNameWithMaxLengthValidator(100));
                builder.AddComponentParameter(77, "Class", "mt-4");
                builder.AddComponentParameter(78, "Value", _preCompanyCreateDto.FullName);
                builder.AddComponentParameter(79, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _preCompanyCreateDto.FullName = value));
                builder.CloseComponent();

                // Country code and number are bound as separate properties of the same dto.
                builder.OpenComponent<PhoneInput>(81);
                builder.AddComponentParameter(82, "Label", Resource.PhoneNumberOptional);
                builder.AddComponentParameter(83, "Placeholder", Resource.ContactPhone);
                builder.AddComponentParameter(84, "Prefix", _preCompanyCreateDto.PhoneCountryCode);
                builder.AddComponentParameter(85, "PrefixChanged",
                    EventCallback.Factory.Create<string>(this, value => _preCompanyCreateDto.PhoneCountryCode = value));
                builder.AddComponentParameter(86, "Number", _preCompanyCreateDto.PhoneNumber);
                builder.AddComponentParameter(87, "NumberChanged",
                    EventCallback.Factory.Create<string>(this, value => _preCompanyCreateDto.PhoneNumber = value));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexInput<string>>(89);
                builder.AddComponentParameter(90, "Label", Resource.AddANoteToYourInviteOptional);
                builder.AddComponentParameter(91, "Placeholder", Resource.WriteYourMessageHere);
                builder.AddComponentParameter(92, "Validation", CommonValidators.OptionalStringWithMaxLengthValidator(2000));
                builder.AddComponentParameter(93, "Lines", 6);
                builder.AddComponentParameter(94, "AutoGrow", true);
                builder.AddComponentParameter(95, "Class", "mb-8");
                builder.AddComponentParameter(96, "Value", _noteText);
                builder.AddComponentParameter(97, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _noteText = value));
                builder.CloseComponent();
                break;
        }

        // Button row shared by all steps. Extra top margin is added only on Finish.
        builder.OpenElement(98, "div");
        builder.AddAttribute(99, "class", "d-flex gap-3 " + (PageState == ContractorDialogState.Finish ? "mt-4" : ""));

        // On Finish the secondary button closes the dialog, while Next, labelled "See contractor",
        // navigates.
        if (PageState == ContractorDialogState.Finish)
        {
            builder.OpenComponent<BrirobexButton>(101);
            builder.AddComponentParameter(102, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(103, "FullWidth", true);
            builder.AddComponentParameter(104, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Finish));
            builder.AddComponentParameter(105, "Disabled", Loading);
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(b => b.AddContent(107, Resource.Finish)));
            builder.CloseComponent();
        }

        // Back appears only on the middle steps AddNote, SendInvite and AddAdditionalInfo.
        if (PageState != ContractorDialogState.Finish && PageState != ContractorDialogState.SelectExistingCompany)
        {
            builder.OpenComponent<BrirobexButton>(108);
            builder.AddComponentParameter(109, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(110, "FullWidth", true);
            builder.AddComponentParameter(111, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
            builder.AddComponentParameter(112, "Disabled", Loading);
            builder.AddAttribute(113, "ChildContent", (RenderFragment)(b => b.AddContent(114, Resource.Back)));
            builder.CloseComponent();
        }

        // Next is always rendered and is disabled while loading or while the current step's
        // validation fails.
        builder.OpenComponent<BrirobexButton>(115);
        builder.AddComponentParameter(116, "FullWidth", true);
        builder.AddComponentParameter(117, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
        builder.AddComponentParameter(118, "Disabled", Loading || DisableNextOnValidation);
        builder.AddAttribute(119, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            // While loading, a spinner replaces the label, and the early return skips the text.
            if (Loading)
            {
                buttonBuilder.OpenElement(120, "div");
                buttonBuilder.AddAttribute(121, "class", "d-flex align-center");
                buttonBuilder.OpenComponent<CssLoadingSpinner>(123);
                buttonBuilder.AddComponentParameter(124, "Size", FontSize.TextXs);
                buttonBuilder.AddComponentParameter(125, "Color", "var(--web-gray-500)");
                buttonBuilder.CloseComponent();
                buttonBuilder.CloseElement();
                return;
            }

            buttonBuilder.AddContent(126, NextButtonText);
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Detects transitions by comparing with the last seen value in _isVisible. Reset runs only
    /// when the dialog goes from hidden to shown, so later parent re-renders while it is open keep
    /// what the user typed. For example, a render with IsVisible true resets, and a second one
    /// returns early.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (_isVisible == IsVisible) return;

        _isVisible = IsVisible;
        if (IsVisible) Reset();
    }

    private PreCompanyCreateDto _preCompanyCreateDto = new(); // Contains info about company if not found

    /// <summary>
    /// An empty string means no warning is shown.
    /// </summary>
    private string _warningText = "";

    /// <summary>
    /// Does nothing while a request is running. AddNote and SendInvite both go back to the search
    /// step and AddAdditionalInfo goes back to SendInvite. Entered values are kept, and Finish and
    /// the first step are left unchanged.
    /// </summary>
    private void Back()
    {
        if (Loading) return;

        switch (PageState)
        {
            case ContractorDialogState.AddNote:
                PageState = ContractorDialogState.SelectExistingCompany;
                break;
            case ContractorDialogState.SendInvite:
                PageState = ContractorDialogState.SelectExistingCompany;
                break;
            case ContractorDialogState.AddAdditionalInfo:
                PageState = ContractorDialogState.SendInvite;
                break;
        }
    }

    /// <summary>
    /// Repeats the button's disabled conditions, so a click that arrives while loading or invalid
    /// is ignored.
    /// </summary>
    private async Task Next()
    {
        if (Loading || DisableNextOnValidation) return;

        switch (PageState)
        {
            case ContractorDialogState.SelectExistingCompany:
                PageState = ContractorDialogState.AddNote;
                break;
            case ContractorDialogState.AddNote:
                // SelectExistingCompany moves to Finish itself on success. On failure the wizard
                // stays on AddNote.
                await SelectExistingCompany();
                break;
            case ContractorDialogState.SendInvite:
                PageState = ContractorDialogState.AddAdditionalInfo;
                break;
            case ContractorDialogState.AddAdditionalInfo:
                // The move to Finish happens only if the invite call recorded an id. Any failure
                // leaves the user on AddAdditionalInfo with the fields intact.
                await SendInviteForNewUserNewCompany();
                if (_addedContractorId.HasValue)
                    PageState = ContractorDialogState.Finish;
                break;
            case ContractorDialogState.Finish:
                // On Finish the Next button becomes "See contractor".
                SeeContractor();
                break;
        }
    }

    private void ClickSendAnInvite()
    {
        PageState = ContractorDialogState.SendInvite;
    }

    /// <summary>
    /// Reached only from AddNote, which Next enters only after a company is selected. A
    /// ContractorAlreadyExists error becomes the inline warning, and any other error goes to
    /// ErrorService. On success the parent is notified first, then the id is stored and the step
    /// becomes Finish.
    /// </summary>
    private async Task SelectExistingCompany()
    {
        Loading = true;
        // Clears a warning from the previous attempt before retrying.
        _warningText = "";

        var dto = new AddContractorDto
        {
            InvitingCompanyId = ForCompanyId,
            ContractorProxyCompanyId = _selectedCompany.Id,
            Note = _noteText
        };
        var result = await CompanyContractorService.AddContractor(dto);

        if (result.ErrorCodes.Any())
        {
            if (result.ErrorCodes.Contains(BriroBex.Portable.Common.Enums.ErrorCode.ContractorAlreadyExists))
                _warningText = Resource.ContractorAlreadyExistsError;
            else
                ErrorService.HandleAnyErrors(result);

            // Loading is cleared on the error path too, so the buttons become usable again.
            Loading = false;
            return;
        }

        await OnContractorAdded.InvokeAsync(result.Content);
        _addedContractorId = result.Content.Id;
        Loading = false;
        PageState = ContractorDialogState.Finish;
    }

    /// <summary>
    /// Creates a pre-company from the invite fields, then adds it as a contractor. Next moves to
    /// Finish if this stores _addedContractorId.
    /// </summary>
    private async Task SendInviteForNewUserNewCompany()
    {
        Loading = true;

        _preCompanyCreateDto.Note = _noteText;
        // pre-create company
        var createdCompany = await PreCompanyService.CreatePreCompany(ForCompanyId, _preCompanyCreateDto);
        // A null response, null content or any error code shows a snackbar and stops. The
        // contractor id stays null.
        if (createdCompany?.Content == null || createdCompany.ErrorCodes.Any())
        {
            Snackbar.Add(Resource.FailedToCreateContractor);
            Loading = false;
            return;
        }

        var dto = new AddContractorDto
        {
            InvitingCompanyId = ForCompanyId,
            ContractorProxyCompanyId = createdCompany.Content.Id,
            Note = _noteText,
            DontSendInviteEmail = true // Because we do here
        };
        var result = await CompanyContractorService.AddContractor(dto);
        // Cleared before checking the result, so both the error branch and the success branch
        // re-enable the buttons.
        Loading = false;

        // Errors here go to the error service. _addedContractorId stays null, so the dialog stays
        // on this step.
        if (result.ErrorCodes.Any() || result.Content == null)
        {
            ErrorService.HandleAnyErrors(result);
            return;
        }

        // On success the id is stored before the parent is notified.
        _addedContractorId = result.Content.Id;
        await OnContractorAdded.InvokeAsync(result.Content);
    }

    /// <summary>
    /// Closes the dialog and tells the parent. Entered data is not cleared here; Reset clears it on
    /// the next opening.
    /// </summary>
    private async Task Finish()
    {
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
    }

    /// <summary>
    /// Materialises the service result into a List to match the Func signature the select component
    /// expects.
    /// </summary>
    private async Task<List<ProxyCompanyDto>> SearchFunc(string searchText) => (await CompanyContractorService
        .SearchAvailableContractors(ForCompanyId, searchText, MaxItems)).ToList();

    /// <summary>
    /// Returns every step field to its starting value and replaces the invite dto, so data from a
    /// previous invite is never sent again.
    /// </summary>
    private void Reset()
    {
        PageState = ContractorDialogState.SelectExistingCompany;
        _searchText = "";
        _selectedCompany = null;
        _warningText = "";

        _preCompanyCreateDto = new PreCompanyCreateDto();
        _noteText = "";
        _addedContractorId = null;
    }

    /// <summary>
    /// Set only after a successful AddContractor, and null means nothing has been added yet. It
    /// decides the Finish transition on the invite path and what SeeContractor does.
    /// </summary>
    private long? _addedContractorId;

    /// <summary>
    /// Navigates to the contractor page built from ForCompanyId and the added id. Without an id it
    /// only sets IsVisible to false and does not invoke IsVisibleChanged.
    /// </summary>
    private void SeeContractor()
    {
        if (!_addedContractorId.HasValue)
        {
            IsVisible = false;
            return;
        }
            
        NavigationManager.NavigateTo(PageUrls.Community.Contractor(ForCompanyId,_addedContractorId.Value));
    }
    /// <summary>
    /// The IsVisible value seen on the previous parameter set, used by OnParametersSet to detect
    /// opening.
    /// </summary>
    private bool _isVisible;

    /// <summary>
    /// Two-way bound with IsVisibleChanged. Finish updates both together.
    /// </summary>
    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter] 
    public EventCallback<bool> IsVisibleChanged { get; set; }
}
