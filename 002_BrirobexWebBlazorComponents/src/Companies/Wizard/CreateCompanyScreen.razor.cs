/*
 * Drives the company step of the wizard, either creating a new company or claiming a pre-company
 * that another company set up and invited the user to. When PreCompanyId is set or
 * ClaimAllPreCompanies is true, the first render loads the claimable pre-companies, fills the form
 * with one of them and asks in a confirmation dialog whether it is the user's. On submit the form
 * either creates a company or converts the current pre-company, with PreCompanyId deciding which.
 * _newCompany is shared by the form fields, the dialog heading and both submit paths, and
 * _leftToClaimIds tracks what remains to claim. The parent hears the outcome through
 * CreateFinished, which receives null when nothing is created or claimed, or through BackToFind.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Models.Account;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.Images;
using Portable.Dtos.User;
using Portable.Dtos.Users;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

/// <summary>
/// Loading state lives in private fields, so each change that must show goes through a re-render,
/// either from an event callback or from the explicit StateHasChanged before the dialog opens.
/// </summary>
public class CreateCompanyScreen : ComponentBase
{
    private bool _isRequesting;
    private UserInfoDto _user;
    private CreateCompanyModel _newCompany = new();
    /// <summary>
    /// All claimable pre-companies fetched for the user are kept here. SetPreCompanyToClaim looks
    /// up names and creator ids in this list, so it must be filled before that method runs.
    /// </summary>
    private List<PreCompanyDto> _allClaimablePreCompanies = [];
    /// <summary>
    /// Ids of pre-companies not yet converted in this session. ClaimCompany removes each converted
    /// id and uses what is left to decide whether to offer the next one.
    /// </summary>
    private HashSet<long> _leftToClaimIds = [];
    private string _invitingCompanyName;
    private ImageDto _invitingCompanyLogo;
    private string _searchText;
    /// <summary>
    /// Set by the reference capture when the dialog is rendered, and used by SetPreCompanyToClaim
    /// to open the dialog.
    /// </summary>
    private ConfirmationDialog _confirmationDialogRef = null!;
        
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
        
    [Inject] private IPreCompanyService PreCompanyService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private ICompanyService CompanyService { get; set; }
        
        
    [Parameter]
    public EventCallback<CreatedCompany> CreateFinished { get; set; }

    [Parameter]
    public long? PreCompanyId { get; set; }

    [Parameter]
    public bool ClaimAllPreCompanies { get; set; }
        
    [Parameter]
    public string SearchText
    {
        get => _searchText;
        set
        {
            // The equality check stops the setter from raising SearchTextChanged again when the
            // parent passes back the value this component just reported through two-way binding.
            if (value == _searchText) return;
            // The callback is raised without awaiting it. The search text is then copied into the
            // company name, so typing in the find step pre-fills the name field.
            SearchTextChanged.InvokeAsync(value);

            if (_newCompany == null) _newCompany = new CreateCompanyModel();

            _newCompany.CompanyName = value;
            _searchText = value;
        }
    }
        
    [Parameter]
    public EventCallback<string> SearchTextChanged { get; set; }

    [Parameter]
    public EventCallback BackToFind { get; set; }

    /// <summary>
    /// The confirmation dialog is always in the tree but stays hidden until Show is called. Its
    /// heading formats whatever _newCompany.CompanyName holds at render time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfirmationDialog>(0);
        builder.AddComponentParameter(1, "Heading", string.Format(Resource.IsXYours, _newCompany.CompanyName));
        builder.AddComponentParameter(2, "Subheading", Resource.WeThinkThisBasedOnTheInviteFromTheCompanyBelow);
        builder.AddComponentParameter(3, "Icon", "icon-users-plus");
        builder.AddComponentParameter(4, "IconColor", IconColor.Primary);
        builder.AddComponentParameter(5, "YesActionText", Resource.YesItIs);
        builder.AddComponentParameter(6, "NoActionText", Resource.No);
        builder.AddComponentParameter(7, "MaxWidth", 700);
        builder.AddComponentParameter(8, "MaxButtonsWidth", (int?)420);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CompanyListItem>(10);
            content.AddComponentParameter(11, "Name", _invitingCompanyName);
            content.AddComponentParameter(12, "Uri", _invitingCompanyLogo?.Uri ?? "");
            content.AddComponentParameter(13, "HasBorder", true);
            content.AddComponentParameter(14, "Style", "width: min(calc(100vw - 60px), 550px);");
            content.CloseComponent();
        }));
        // This captures the dialog instance so SetPreCompanyToClaim can open it and await the
        // user's answer.
        builder.AddComponentReferenceCapture(15, dialog => _confirmationDialogRef = (ConfirmationDialog)dialog);
        builder.CloseComponent();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "d-flex flex-column mt-3");

        builder.OpenComponent<BrirobexText>(18);
        builder.AddComponentParameter(19, "Size", FontSize.DisplayXs);
        builder.AddComponentParameter(20, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(21, "Class", "mb-3 text-center");
        builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(title =>
        {
            // A set PreCompanyId means a claim is in progress, so the title and subtitle switch
            // from the create wording to the company-details wording.
            if (PreCompanyId.HasValue)
            {
                title.AddContent(23, Resource.CompanyDetails);
                return;
            }
            title.AddContent(24, Resource.CreateACompany);
        }));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(25);
        builder.AddComponentParameter(26, "Size", FontSize.TextMd);
        builder.AddComponentParameter(27, "Weight", FontWeight.Regular);
        builder.AddComponentParameter(28, "Class", "mb-8 text-center");
        builder.AddComponentParameter(29, "ChildContent", (RenderFragment)(subtitle =>
        {
            if (PreCompanyId.HasValue)
            {
                subtitle.AddContent(30, Resource.AddYourCompanyDetails);
                return;
            }
            subtitle.AddContent(31, Resource.IsYourCompanyNewToBrirobex);
        }));
        builder.CloseComponent();

        builder.OpenComponent<BasicForm>(32);
        builder.AddComponentParameter(33, "Id", "register-company-form");
        // BasicForm calls OnSubmit only after the fields validate. OnSubmit then picks claim or
        // create.
        builder.AddComponentParameter(34, "OnValidSubmit", EventCallback.Factory.Create(this, OnSubmit));
        // _user is loaded in OnInitializedAsync; a render before that call completes passes no
        // email.
        builder.AddComponentParameter(35, "EmailForHubspot", _user?.Email);
        builder.AddComponentParameter(36, "FieldContainerClass", "register-company-form-fields");
        builder.AddComponentParameter(37, "Fields", (RenderFragment)(fields =>
        {
            fields.OpenComponent<CreateCompanyFields>(38);
            fields.AddComponentParameter(39, "Model", _newCompany);
            fields.CloseComponent();
        }));
        builder.AddComponentParameter(40, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(41, "div");
            footer.AddAttribute(42, "class", "d-flex align-center justify-center gap-1 pt-9");
            footer.OpenComponent<BrirobexText>(43);
            footer.AddComponentParameter(44, "Size", FontSize.TextMd);
            footer.AddComponentParameter(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, Resource.DontWantToCreate)));
            footer.CloseComponent();
            footer.OpenComponent<BrirobexButton>(47);
            footer.AddComponentParameter(48, "Type", ButtonType.PrimaryLink);
            // This link hands control back to the parent's find step without touching any state
            // here.
            footer.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BackToFind.InvokeAsync()));
            footer.AddComponentParameter(50, "Size", ButtonSize.Lg);
            footer.AddComponentParameter(51, "Style", "padding: 0;");
            footer.AddComponentParameter(52, "ChildContent", (RenderFragment)(link =>
            {
                link.OpenElement(53, "div");
                link.AddAttribute(54, "class", "font-semi-bold");
                link.AddContent(55, Resource.JoinACompany);
                link.CloseElement();
            }));
            footer.CloseComponent();
            footer.CloseElement();

            footer.OpenElement(56, "div");
            footer.AddAttribute(57, "class", "py-9 max-width-medium");
            footer.OpenComponent<RegImportantNote>(58);
            footer.CloseComponent();
            footer.CloseElement();

            footer.OpenComponent<SubmitButton>(59);
            // The button shows its loading state while a create or convert request is in flight.
            footer.AddComponentParameter(60, "Loading", _isRequesting);
            footer.AddComponentParameter(61, "Class", "max-width-small");
            footer.AddComponentParameter(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, Resource.Next)));
            footer.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _user = await UserService.GetLoggedInUserAsync();
    }

    /// <summary>
    /// Loading waits until after the first render so the dialog reference has been captured before
    /// SetPreCompanyToClaim calls Show. Later renders skip it.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            if (ClaimAllPreCompanies || PreCompanyId.HasValue)
            {
                await LoadPreCompaniesAndSetClaiming(PreCompanyId);
            }
        }
    }

    /// <summary>
    /// This fetches the claimable list, resets _leftToClaimIds from it and chooses which
    /// pre-company to offer. For example, with ids {5, 8}, toClaim 8 offers 8, toClaim 3 ends with
    /// CreateFinished(null), and a null toClaim offers whichever id First returns from the set.
    /// </summary>
    private async Task LoadPreCompaniesAndSetClaiming(long? toClaim)
    {
        _allClaimablePreCompanies = (await PreCompanyService.GetClaimablePreCompanies(_user.UserId)).PreCompanies;
        _leftToClaimIds = _allClaimablePreCompanies.Select(c => c.Id).ToHashSet();
        
        // With nothing claimable the wizard finishes at once with no company to report.
        if (!_leftToClaimIds.Any())
        {
            await CreateFinished.InvokeAsync(null);
            return;
        }

        if (toClaim.HasValue)
        {
            if (!_leftToClaimIds.Contains(toClaim.Value))
            {
                await CreateFinished.InvokeAsync(null);
                return;
            }

            await SetPreCompanyToClaim(toClaim.Value);
        }
        else
        {
            // PreCompanyId is stored before the dialog opens so a later submit converts this
            // pre-company rather than creating a new one.
            PreCompanyId = _leftToClaimIds.First();
            await SetPreCompanyToClaim(PreCompanyId.Value);
        }
    }

    private async Task SetPreCompanyToClaim(long preCompanyId)
    {
        var preCompany = _allClaimablePreCompanies.FirstOrDefault(c => c.Id == preCompanyId);
        
        if (preCompany == null)
        {
            // The parent is told to finish only when the user already has an active company.
            // Otherwise the form stays open for creation.
            if (_user.ActiveCompanyId.HasValue)
            {
                await CreateFinished.InvokeAsync(null);
            }
                
            return;
        }
        
        // A fresh model replaces any earlier input, so fields typed for a previous pre-company do
        // not carry over.
        _newCompany = new CreateCompanyModel
        {
            CompanyName = preCompany.Name
        };
        _invitingCompanyName = (await CompanyService.GetCompanyNameForId(preCompany.CreatedByCompanyId))!;
        _invitingCompanyLogo = await CompanyService.GetCompanyLogo(preCompany.CreatedByCompanyId);
        // Going through the setter also raises SearchTextChanged, so the parent's search text
        // follows the pre-company name.
        SearchText = preCompany.Name;
        // This re-render puts the new name in the dialog heading and the inviting company in its
        // body before the dialog appears.
        await InvokeAsync(StateHasChanged);
        
        var dialogResult = await _confirmationDialogRef.Show();
        // Only an explicit No rejects the pre-company. Any other result leaves the pre-filled form
        // open for the user to complete and submit as a claim.
        if (dialogResult == ConfirmationDialog.DialogResult.No)
        {
            await PreCompanyService.RejectPreCompany(preCompany.Id);
            // Clearing PreCompanyId makes a later submit create a new company and switches the
            // title back to the create wording.
            PreCompanyId = null;
            if (_user.ActiveCompanyId.HasValue)
            {
                await CreateFinished.InvokeAsync(null);
            }
            else if (BackToFind.HasDelegate)
            {
                await BackToFind.InvokeAsync();
            }
        }
    }

    private async Task OnSubmit()
    {
        // A set PreCompanyId, whether from the parameter or from the claim flow, routes the submit
        // to conversion.
        if (PreCompanyId.HasValue)
        {
            await ClaimCompany(PreCompanyId.Value);
        }
        else
        {
            await CreateCompany();
        }
    }

    private async Task CreateCompany()
    {
        // Without a type and size the method returns silently and nothing is sent.
        if (_newCompany.CompanyType is null || _newCompany.CompanySize is null) return;

        var newCompany = new CompanyCreateDto
        {
            Name = _newCompany.CompanyName!,
            Size = _newCompany.CompanySize.Value,
            Industry = _newCompany.CompanyIndustry?.GetLocalizedDescription(),
            PropertiesCount = _newCompany.CompanyPropertiesCount,
            Type = _newCompany.CompanyType.Value,
            StartTrial = true
        };

        // _isRequesting drives the submit button's Loading state around the request.
        _isRequesting = true;
        var newCompanyId = await CompanyService.CreateCompany(newCompany);
        _isRequesting = false;

        // A null id leaves the user on the form with no callback.
        if (newCompanyId.HasValue)
        {
            // The cached user is refreshed before the parent is told, so anything it reads next
            // reflects the new company.
            await UserService.RefreshCachedUser();
            
            var createdCompany = new CreatedCompany(newCompanyId.Value, _newCompany.CompanyName!, _newCompany.CompanyType.Value);

            await CreateFinished.InvokeAsync(createdCompany);
        }
    }

    private async Task ClaimCompany(long preCompanyId)
    {
        // Conversion also needs an industry, unlike creation, and returns silently when any of the
        // three is missing.
        if (_newCompany.CompanyType is null || _newCompany.CompanySize is null ||
            _newCompany.CompanyIndustry is null) return;

        var convertPreCompanyDto = new ConvertPreCompanyDto
        {
            CompanyName = _newCompany.CompanyName!,
            CompanySize = _newCompany.CompanySize.Value,
            SelectedCompanyType = _newCompany.CompanyType.Value,
            CompanyIndustry = _newCompany.CompanyIndustry?.GetLocalizedDescription(),
            CompanyPropertiesCount = _newCompany.CompanyPropertiesCount,
            StartTrial = true
        };
        
        _isRequesting = true;
        var newCompanyId = await PreCompanyService.ConvertPreCompany(preCompanyId, _user.UserId, convertPreCompanyDto);
        Snackbar.Add(Resource.Created, Severity.Success);
        _isRequesting = false;
        await UserService.RefreshCachedUser();
        
        // After conversion the id leaves the pending set. For example, claiming 5 from {5, 8} with
        // ClaimAllPreCompanies offers 8 through the dialog, and once 8 is converted the set is
        // empty and CreateFinished receives 8's new company id.
        _leftToClaimIds.Remove(preCompanyId);
        if (ClaimAllPreCompanies && _leftToClaimIds.Any())
        {
            var toClaimAnotherId = _leftToClaimIds.First();
            
            PreCompanyId = toClaimAnotherId;
            await SetPreCompanyToClaim(toClaimAnotherId);
        }
        else
        {
            // When no further claim is offered, the parent receives the company just converted,
            // built from the current model's name and type.
            var createdCompany = new CreatedCompany(newCompanyId, _newCompany.CompanyName!, _newCompany.CompanyType.Value);

            await CreateFinished.InvokeAsync(createdCompany);
        }
    }
}
