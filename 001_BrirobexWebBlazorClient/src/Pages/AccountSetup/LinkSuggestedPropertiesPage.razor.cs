/*
 * A Blazor page that takes the user through the properties suggested for their account one card at
 * a time, collects the ones they reject, and then hands control back to the account setup flow. On
 * init it records the registration step, loads the suggestions into models on the shared
 * suggested-property service, sorts each model's reasons by priority, and copies in company
 * details and the names of the user's own matching properties. While loading it renders skeletons,
 * shows a blocking dialog when there are no suggestions, and otherwise shows the current card with
 * the next one beside it. The current card position is held on the shared service, which is
 * cleared both on entry and after the rejections are sent on exit. Rejecting and moving to the
 * next card both go through NextLinkingInner, which lets only one slide run at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Setup;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebShared.Enums;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/Setup/SuggestedProperties/Link")]
public class LinkSuggestedPropertiesPage : ComponentBase
{
    /// <summary>
    /// Filled by the reference capture at sequence 26 during rendering. NavigateToNextPage awaits
    /// its Show result to decide whether to leave the page.
    /// </summary>
    private ConfirmationDialog _confirmationDialog;
    /// <summary>
    /// Loaded on init and reloaded with forceRefresh before leaving. Its
    /// IdOfOsiCompanyRequestingToMonitorActiveCompany decides the no-suggestions wording and
    /// whether leaving without approvals needs confirmation.
    /// </summary>
    private UserInfoDto _user;

    [Inject] private IUserService UserService { get; set; }
    [Inject] private IMonitorService MonitorService { get; set; }
    [Inject] private ICompanyService CompanyService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IRegistrationState RegistrationState { get; set; }
    [Inject] private IAccountSetupFlowService AccountSetupFlowService { get; set; }
    [Inject] private ISuggestedPropertyService SuggestedPropertyService { get; set; }

    /// <summary>
    /// Set to false only when suggestions exist. With none, the skeletons stay rendered behind the
    /// no-suggestions dialog.
    /// </summary>
    private bool Loading { get; set; } = true;
    /// <summary>
    /// Gets one entry per rejected card. The whole list is sent in a single call when the page is
    /// left.
    /// </summary>
    private readonly SuggestedPropertyRejectionListDto _rejectionList = new()
    {
        RejectedSuggestions = new List<SuggestedPropertyRejectionDto>()
    };
    /// <summary>
    /// Starts true so the no-suggestions dialog stays hidden until InitializeData has found
    /// nothing.
    /// </summary>
    private bool _hasSuggestions = true;
    private bool _companiesToApprove;
    private string NoSuggestionsDialogText => _companiesToApprove
        ? Resource.NoSuggestionsAndContinueToRecordingMessage
        : Resource.NoSuggestionsAndGoToBrirobexMessage;
    
    /// <summary>
    /// The model after the current one, or null when the current card is the last. It is rendered
    /// as the "next-card" preview.
    /// </summary>
    private SuggestedPropertyModel NextProperty { get; set; }
    /// <summary>
    /// While true, the card container gets the "moving" class, and Reject and NextLinkingInner
    /// return at once.
    /// </summary>
    private bool _isMoving;
    /// <summary>
    /// Turns CSS transitions off for the moment the cards swap, so the new current card does not
    /// animate back from the next-card position.
    /// </summary>
    private bool _stopMoveTransition;

    private string IsMovingClass => _isMoving ? "moving" : string.Empty;
    private string StopMoveTransitionClass => _stopMoveTransition ? "no-transition" : string.Empty;

    /// <summary>
    /// Set by a card's approve callback and passed down to LinkSuggestedProperty. It is cleared
    /// every time NextLinkingInner runs.
    /// </summary>
    private bool PropertyApproved { get; set; }

    /// <summary>
    /// How long NextLinkingInner waits with the "moving" class on before it swaps in the next card.
    /// </summary>
    private const int SlideTransitionMs = 500;

    /// <summary>
    /// Sequence numbers are fixed per call site so the renderer can diff output between renders.
    /// The skeleton calls are spaced by 10 because AddSkeleton uses up to sequence + 3.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.SetupProperties);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "link-suggested-properties-page");

        builder.OpenComponent<BaseIconDialog>(4);
        builder.AddComponentParameter(5, "Heading", Resource.NoPropertiesLeftToApprove);
        builder.AddComponentParameter(6, "Subheading", NoSuggestionsDialogText);
        builder.AddComponentParameter(7, "Icon", "icon-alert-circle");
        builder.AddComponentParameter(8, "IconColor", IconColor.Warning);
        builder.AddComponentParameter(9, "HasCloseIcon", false);
        builder.AddComponentParameter(10, "DisableBackdropClick", true);
        // Shown only after InitializeData has found no usable suggestions. Backdrop clicks and the
        // close icon are off, so the button is the only way out.
        builder.AddComponentParameter(11, "IsVisible", !_hasSuggestions);
        builder.AddComponentParameter(12, "Actions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<BrirobexButton>(13);
            actions.AddComponentParameter(14, "Type", ButtonType.Primary);
            actions.AddComponentParameter(15, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnNoSuggestionsFinishClicked));
            actions.AddComponentParameter(16, "FullWidth", true);
            actions.AddComponentParameter(17, "ChildContent", (RenderFragment)(content =>
                content.AddContent(18, _companiesToApprove ? Resource.Continue : Resource.Finish)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<ConfirmationDialog>(19);
        builder.AddComponentParameter(20, "Heading", Resource.PropertyRequired);
        builder.AddComponentParameter(21, "Subheading", Resource.ToTurnOnRecordingYouNeedToApproveAtLeastOneProperty);
        builder.AddComponentParameter(22, "Icon", "icon-alert-circle");
        builder.AddComponentParameter(23, "IconColor", IconColor.Warning);
        builder.AddComponentParameter(24, "YesActionText", Resource.ApproveOrAdd);
        builder.AddComponentParameter(25, "NoActionText", Resource.Finish);
        builder.AddComponentReferenceCapture(26, dialog => _confirmationDialog = (ConfirmationDialog)dialog);
        builder.CloseComponent();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "header");
        builder.OpenComponent<BrirobexText>(29);
        builder.AddComponentParameter(30, "Size", FontSize.Heading);
        builder.AddComponentParameter(31, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(32, "Color", (FontColor?)FontColor.Dark);
        builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(content =>
            content.AddContent(34, Resource.Properties)));
        builder.CloseComponent();
        // Shows a one-based position, for example position 0 of 5 models renders "1/5".
        if (!Loading)
        {
            builder.OpenComponent<OpBadge>(35);
            builder.AddComponentParameter(36, "Text",
                $"{SuggestedPropertyService.NextLinkingPropertyPosition + 1}/{SuggestedPropertyService.SuggestedPropertyModels.Count}");
            builder.AddComponentParameter(37, "Color", BadgeColor.Gray);
            builder.CloseComponent();
        }
        builder.CloseElement();

        if (Loading)
        {
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "skeleton-container");
            AddSkeleton(builder, 40, MudBlazor.SkeletonType.Text, "400px", null);
            AddSkeleton(builder, 50, MudBlazor.SkeletonType.Text, "650px", null);
            AddSkeleton(builder, 60, MudBlazor.SkeletonType.Rectangle, "700px", "200px");
            AddSkeleton(builder, 70, MudBlazor.SkeletonType.Rectangle, "200px", "40px");
            AddSkeleton(builder, 80, MudBlazor.SkeletonType.Text, "650px", null);
            AddSkeleton(builder, 90, MudBlazor.SkeletonType.Rectangle, "360px", "40px");
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<BrirobexText>(100);
            builder.AddComponentParameter(101, "Class", "mb-8");
            builder.AddComponentParameter(102, "Style", "text-align: center;");
            builder.AddComponentParameter(103, "Weight", FontWeight.Regular);
            builder.AddComponentParameter(104, "Color", (FontColor?)FontColor.Grey);
            builder.AddComponentParameter(105, "Size", FontSize.Regular);
            // The company name is HTML-encoded because the formatted resource text is inserted as
            // raw markup.
            builder.AddComponentParameter(106, "ChildContent", (RenderFragment)(content =>
                content.AddContent(107, new MarkupString(string.Format(Resource.XThinksThisIsYourProperty,
                    System.Net.WebUtility.HtmlEncode(SuggestedPropertyService.CurrentLinkingProperty?.CompanyName))))));
            builder.CloseComponent();

            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "card-center-container");
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "card-container " + IsMovingClass + " " + StopMoveTransitionClass);

            builder.OpenComponent<LinkSuggestedPropertyCard>(112);
            builder.AddComponentParameter(113, "TargetProperty", SuggestedPropertyService.CurrentLinkingProperty);
            builder.AddComponentParameter(114, "OnApprove", EventCallback.Factory.Create<SuggestedPropertyModel>(this, Approve));
            builder.AddComponentParameter(115, "OnReject", EventCallback.Factory.Create<SuggestedPropertyModel>(this, Reject));
            builder.AddComponentParameter(116, "Class", "current-card");
            builder.CloseComponent();

            // The preview card is added only when a suggestion follows the current one.
            if (NextProperty != null)
            {
                builder.OpenComponent<LinkSuggestedPropertyCard>(117);
                builder.AddComponentParameter(118, "TargetProperty", NextProperty);
                builder.AddComponentParameter(119, "OnApprove", EventCallback.Factory.Create<SuggestedPropertyModel>(this, Approve));
                builder.AddComponentParameter(120, "OnReject", EventCallback.Factory.Create<SuggestedPropertyModel>(this, Reject));
                builder.AddComponentParameter(121, "Class", "next-card");
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<LinkSuggestedProperty>(122);
            builder.AddComponentParameter(123, "SuggestedPropertyModel", SuggestedPropertyService.CurrentLinkingProperty);
            builder.AddComponentParameter(124, "AdminProperties", SuggestedPropertyService.AdminProperties);
            builder.AddComponentParameter(125, "NextAction", EventCallback.Factory.Create(this, NextLinking));
            builder.AddComponentParameter(126, "SkipAllAction", EventCallback.Factory.Create(this, SkipAllLinking));
            builder.AddComponentParameter(127, "PropertyApproved", PropertyApproved);
            // Blocks skipping while a slide is in progress, matching the _isMoving guard in the
            // handlers.
            builder.AddComponentParameter(128, "DisableSkip", _isMoving);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Writes one MudSkeleton using sequence to sequence + 3. Height is added only when given, so
    /// text skeletons get their default height.
    /// </summary>
    private static void AddSkeleton(RenderTreeBuilder builder, int sequence, MudBlazor.SkeletonType type, string width, string height)
    {
        builder.OpenComponent<MudBlazor.MudSkeleton>(sequence);
        builder.AddComponentParameter(sequence + 1, "SkeletonType", type);
        builder.AddComponentParameter(sequence + 2, "Width", width);
        if (height != null)
        {
            builder.AddComponentParameter(sequence + 3, "Height", height);
        }
        builder.CloseComponent();
    }

    /// <summary>
    /// The registration referral and step are set before any data loads. If InitializeData finds no
    /// suggestions, Loading stays true.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        RegistrationState.Referral = UserRegistrationReferral.AdministratedAccount;
        RegistrationState.CompletedStep = AccountSetupCompletedStep.FindLinkedAccounts;
        await base.OnInitializedAsync();
        await InitializeData();

        if (_hasSuggestions)
        {
            Loading = false;
        }
    }

    /// <summary>
    /// Only flags the approval for LinkSuggestedProperty. It does not advance the card or add
    /// anything to the rejection list.
    /// </summary>
    private void Approve()
    {
        PropertyApproved = true;
    }

    /// <summary>
    /// Ignored while a slide is running, so a double click cannot record the same card twice. Each
    /// entry stores the suggestion id and the types of all its reasons.
    /// </summary>
    private async Task Reject(SuggestedPropertyModel targetProperty)
    {
        if (_isMoving)
        {
            return;
        }

        _rejectionList.RejectedSuggestions.Add(new SuggestedPropertyRejectionDto
        {
            SuggestionId = targetProperty.Dto.Id,
            SuggestionReasons = targetProperty.Dto.Reasons.Select(r => r.ReasonType).ToList()
        });

        await NextLinkingInner(isRejecting: true);
    }

    private async Task NextLinking()
    {
        await NextLinkingInner(isRejecting: false);
    }

    /// <summary>
    /// Shared by Next and Reject. On the last card it leaves the page. Otherwise it slides,
    /// advances the shared position, and picks the new current and next models.
    /// </summary>
    private async Task NextLinkingInner(bool isRejecting)
    {
        if (_isMoving)
        {
            return;
        }

        PropertyApproved = false;

        // If there are no more properties, go to the next page
        if (SuggestedPropertyService.SuggestedPropertyModels.Count <= SuggestedPropertyService.NextLinkingPropertyPosition + 1)
        {
            await NavigateToNextPage(isRejecting);
            return;
        }

        // Animate to the next property
        _isMoving = true;
        // Renders the "moving" class first so the slide can play during the delay that follows.
        await InvokeAsync(StateHasChanged);

        await Task.Delay(SlideTransitionMs);

        // Advances the position stored on the shared service. Current becomes the model at the new
        // position, and next is the one after it or null.
        SuggestedPropertyService.NextLinkingPropertyPosition++;
        SuggestedPropertyService.CurrentLinkingProperty = SuggestedPropertyService.SuggestedPropertyModels[SuggestedPropertyService.NextLinkingPropertyPosition];
        NextProperty = SuggestedPropertyService.NextLinkingPropertyPosition + 1 < SuggestedPropertyService.SuggestedPropertyModels.Count
            ? SuggestedPropertyService.SuggestedPropertyModels[SuggestedPropertyService.NextLinkingPropertyPosition + 1]
            : null;

        // Avoid transitioning from the next card position to the current card position
        _stopMoveTransition = true;
        _isMoving = false;
        await InvokeAsync(StateHasChanged);

        // Yielding and then waiting briefly lets the render with transitions off take effect
        // before they are switched back on.
        await Task.Yield();
        await Task.Delay(60);
        _stopMoveTransition = false;
        await InvokeAsync(StateHasChanged);
    }

    private async Task SkipAllLinking()
    {
        await NavigateToNextPage(isRejecting: false);
    }

    /// <summary>
    /// Reloads the user, and asks for confirmation when no property is linked and no OSI company
    /// request is pending. Rejecting the last card with nothing approved skips the dialog, because
    /// NextProperty is null and isRejecting is true.
    /// </summary>
    private async Task NavigateToNextPage(bool isRejecting)
    {
        _user = await UserService.GetLoggedInUserAsync(forceRefresh: true);

        if (SuggestedPropertyService.LinkedPropertyModels.Count < 1)
        {
            if (_user.IdOfOsiCompanyRequestingToMonitorActiveCompany is null && (NextProperty != null || !isRejecting))
            {
                // Confirm that the user intended to finish this step without approving any properties 
                var propertyNotApprovedConfirm = await _confirmationDialog.Show();
                // Any answer other than No leaves the user on this page. No state is changed and
                // no rejections are sent.
                if (propertyNotApprovedConfirm != ConfirmationDialog.DialogResult.No)
                {
                    return;
                }
            }
        }

        // These flags on the flow service tell the next step how this one ended.
        AccountSetupFlowService.DoneWithSuggestedProperties = true;
        AccountSetupFlowService.AnyNewlyApprovedSuggestedProperties = SuggestedPropertyService.LinkedPropertyModels.Count > 0;

        // Example: 5 suggestions with 1 linked and 2 rejected gives 5 > 3, so some were left
        // undecided, as happens after skipping all.
        var anyUnapprovedSuggestedProperties =
            SuggestedPropertyService.SuggestedPropertyModels.Count >
            SuggestedPropertyService.LinkedPropertyModels.Count + _rejectionList.RejectedSuggestions.Count;

        AccountSetupFlowService.AnyUnapprovedSuggestedProperties = anyUnapprovedSuggestedProperties;

        if (AccountSetupFlowService.AnyNewlyApprovedSuggestedProperties)
        {
            RegistrationState.CompletedStep = AccountSetupCompletedStep.LinkedAccountsApproved;
        }

        // Rejections are sent before the shared service is cleared, and only then does navigation
        // happen.
        await SuggestedPropertyService.RejectSuggestedProperties(_rejectionList);
        SuggestedPropertyService.Clear();
        await AccountSetupFlowService.NavigateToNextUrl();
    }

    /// <summary>
    /// Names each suggestion's matching admin property from the first reason's SimilarPropertyId.
    /// The reasons are already sorted by priority at this point, so that is the top-priority
    /// reason. Models without an id keep their name, and ids that are not found become "Unknown
    /// Property".
    /// </summary>
    private async Task LoadOwnedProperties()
    {
        SuggestedPropertyService.AdminProperties = await UserService.GetPropertiesWithIndustryIdsForUser();
        foreach (var property in SuggestedPropertyService.SuggestedPropertyModels)
        {
            var suggestedId = property.Dto.Reasons.FirstOrDefault()?.SimilarPropertyId;
            if (suggestedId.HasValue)
            {
                var adminPropertyName =
                    SuggestedPropertyService.AdminProperties.FirstOrDefault(ap => ap.Id == suggestedId.Value)?.Name;
                property.AdminPropertyName = adminPropertyName ?? "Unknown Property";
            }
        }
    }

    /// <summary>
    /// Fetches page content and company name once per distinct suggesting company id. It then
    /// copies the results onto every model from that company. Null ids and models without a Dto are
    /// skipped.
    /// </summary>
    private async Task LoadCompanies()
    {
        var suggestedProperties = SuggestedPropertyService.SuggestedPropertyModels;
        var suggestingCompanyIds = suggestedProperties.Select(p => p.Dto?.SuggestingCompanyId).Distinct().ToList();

        foreach (var id in suggestingCompanyIds)
        {
            if (id is null)
            {
                continue;
            }

            var details = await MonitorService.GetPageContent(id.Value);
            var companyName = await CompanyService.GetCompanyNameForId(id.Value);

            // foreach so we don't need a separate DTO just to store these
            foreach (var targetProperty in suggestedProperties.Where(m => m.Dto is not null && m.Dto.SuggestingCompanyId == id))
            {
                targetProperty.CompanyLogoUri = details.AppOsiDetailsDto.CompanyLogoUrl;
                targetProperty.CompanyIndustryIdName = details.AppOsiDetailsDto.IndustryId;
                targetProperty.ShowIndustryIdField = details.IndustryIdShownToPropertyAdmins;
                targetProperty.CompanyName = companyName;
            }
        }
    }
    
    /// <summary>
    /// Clears the shared service and loads the suggestions, dropping null entries. A null or empty
    /// result switches the page to the no-suggestions dialog.
    /// </summary>
    private async Task InitializeData()
    {
        _user = await UserService.GetLoggedInUserAsync();
    
        SuggestedPropertyService.Clear();
    
        List<SuggestedPropertyDto> result = await SuggestedPropertyService.GetSuggestedProperties();
    
        SuggestedPropertyService.SuggestedPropertyModels = result?
            .Where(dto => dto != null)
            .Select(dto => new SuggestedPropertyModel
            {
                Dto = dto
            })
            .ToList();
    
        // if no data was returned from the API or there are no suggestions, skip this page
        if (SuggestedPropertyService.SuggestedPropertyModels is null or { Count: 0 })
        {
            _hasSuggestions = false;
            _companiesToApprove = _user.IdOfOsiCompanyRequestingToMonitorActiveCompany != null;
            return;
        }
    
        // The current and next models are taken at the service's NextLinkingPropertyPosition.
        SuggestedPropertyService.CurrentLinkingProperty =
            SuggestedPropertyService.SuggestedPropertyModels[SuggestedPropertyService.NextLinkingPropertyPosition];
        NextProperty =
            SuggestedPropertyService.NextLinkingPropertyPosition + 1 < SuggestedPropertyService.SuggestedPropertyModels.Count
                ? SuggestedPropertyService.SuggestedPropertyModels[SuggestedPropertyService.NextLinkingPropertyPosition + 1]
                : null;
    
        // Sorts reasons in ascending Priority order. LoadOwnedProperties depends on this because
        // it reads the first reason.
        foreach (var model in SuggestedPropertyService.SuggestedPropertyModels)
        {
            model.Dto.Reasons = model.Dto.Reasons
                .OrderBy(reason => reason.ReasonType.Priority())
                .ToList();
        }
    
        // LoadCompanies runs before LoadOwnedProperties, and both must finish before Loading is
        // cleared in OnInitializedAsync.
        await LoadCompanies();
        await LoadOwnedProperties();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Continues the setup flow when an OSI company is waiting for approval. Otherwise it navigates
    /// to the site root without a full reload.
    /// </summary>
    private void OnNoSuggestionsFinishClicked(MouseEventArgs args)
    {
        if (_companiesToApprove)
        {
            InvokeAsync(AccountSetupFlowService.NavigateToNextUrl);
        }
        else 
        {
            NavigationManager.NavigateTo("/", forceLoad: false);
        }
    }
}
