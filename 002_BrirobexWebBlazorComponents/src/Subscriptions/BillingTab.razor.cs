/*
 * Renders the billing tab for one company: plan cards, a licence usage summary, a tier picker and
 * a searchable table of properties whose paid flag can be switched, then saves the edits. On
 * initialization it loads the subscription details from ISubscriptionService and turns them into a
 * read-only baseline model plus an editable copy. The computed properties compare these two models
 * to decide whether Save is enabled and whether a Chargebee checkout is needed. Submit either
 * opens that checkout through the JavaScript interop wrapper, whose success callback completes it
 * on the server, or updates the subscription directly. Each successful save replaces the details,
 * baseline and copy with the server's response, and the markup is built by hand with
 * RenderTreeBuilder through helpers that take a base sequence number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Alerts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.DataEnums.Subscription;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos.Subscription;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using IconColor = BriroBex.Portable.Common.Enums.IconColor;
using Shadow = Brirobex.WebBlazor.Components.Enums.Shadow;

namespace Brirobex.WebBlazor.Components.Subscriptions;

/// <summary>
/// Implements IDisposable so the Chargebee interop wrapper created after the first render is
/// released when the component is removed.
/// </summary>
public class BillingTab : ComponentBase, IDisposable
{
    [Inject] ISnackbar Snackbar { get; set; }

    [Inject] IUserService UserService { get; set; }

    [Inject] NavigationManager NavManager { get; set; }

    [Inject] private IJSRuntime Js { get; set; }

    [Inject] private ISubscriptionService SubscriptionService { get; set; }
    
    /// <summary>
    /// The company being billed; OnInitializedAsync sends the user home unless it equals the
    /// logged-in user's ActiveCompanyId.
    /// </summary>
    [Parameter] public long CompanyId { get; set; }

    /// <summary>
    /// Optional property to highlight and scroll to; RowStyle compares it with each row's Id, and
    /// OnParametersSetAsync scrolls when it changes.
    /// </summary>
    [Parameter] public long? PropertyId { get; set; }

    /// <summary>
    /// Starts true, so every builder that checks it shows skeletons until OnInitializedAsync has
    /// loaded data; it stays true if the user check sends the user away.
    /// </summary>
    private bool _isLoading = true;
    /// <summary>
    /// Last PropertyId seen by OnParametersSetAsync, so a scroll happens only when the parameter
    /// actually changes and not on every parameter set.
    /// </summary>
    private long? _previousPropertyId;
    /// <summary>
    /// Server snapshot of the subscription; the licence counts, the current level used for pricing
    /// text and CanSelfServe come from it, not from the edited model.
    /// </summary>
    private CompanySubscriptionDetailsDto _companySubscriptionDetails;
    /// <summary>
    /// Baseline built from _companySubscriptionDetails; change detection, downgrade warnings and
    /// Cancel all compare against it, and it is rebuilt after every successful save.
    /// </summary>
    private IReadableCompanySubscriptionModel _originalCompanySubscriptionModel;
    /// <summary>
    /// The model the UI edits: tier clicks set its level and table switches set IsPaid on its
    /// property items; ToDto of it is what gets sent to the server.
    /// </summary>
    private IEditableCompanySubscriptionModel _companySubscriptionModel;

    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree; Cancel awaits Show on it to ask before
    /// discarding edits.
    /// </summary>
    private ConfirmationDialog _confirmationDialogRef;

    /// <summary>
    /// These interop wrappers stay null until OnAfterRenderAsync (or, for _pageScroll,
    /// OnParametersSetAsync) creates them.
    /// </summary>
    private ChargebeeInteropWrapper _chargebee;
    private DownloadFileWrapper _downloadInterop;
    private PageScrollInteropWrapper _pageScroll;

    /// <summary>
    /// Decides whether the tenant may change plans itself, from the server level and country code;
    /// with details still null both arguments are null.
    /// </summary>
    private bool CanSelfServe =>
        SubscriptionUtils.AreChangesSupported(_companySubscriptionDetails?.PropertySubscriptionLevel,
            _companySubscriptionDetails?.CompanyCountryDualCode);

    /// <summary>
    /// Set for the duration of a checkout or save; it disables Cancel and Save, puts Save and the
    /// table into a loading state and blocks re-entry via SaveEnabled.
    /// </summary>
    private bool _isSaving = false;

    /// <summary>
    /// Bound to the search input; Filter reads it and the empty-search state echoes it, and the
    /// Clear search button resets it.
    /// </summary>
    private string _searchText;

    /// <summary>
    /// Only read when _isLoading is false (the callers short-circuit on it first), because the
    /// edited model is null until loading completes.
    /// </summary>
    private bool HasProperties => _companySubscriptionModel.Properties.Any();

    /// <summary>
    /// Re-evaluated on each render; see CheckChangedSubscription for the comparison rules.
    /// </summary>
    private bool HasChangedSubscription => CheckChangedSubscription();

    private bool CanSkipCheckout => CheckCanSkipCheckout();

    /// <summary>
    /// Save needs no save in flight, a real change, and a path to finish it: either self-serve
    /// checkout or a change that needs no checkout.
    /// </summary>
    private bool SaveEnabled =>
        !_isSaving && HasChangedSubscription && (CanSelfServe || CanSkipCheckout);

    /// <summary>
    /// Null-safe: false when the edited model has not been loaded.
    /// </summary>
    private bool PaidPropertiesExist => _companySubscriptionModel?.Properties.Any(p => p.IsPaid) == true;

    /// <summary>
    /// True when some property paid in the baseline is found by Id in the edited model with IsPaid
    /// false; a property missing from the edited model yields null, which is not equal to false, so
    /// it does not count.
    /// </summary>
    private bool IsDowngrade => _originalCompanySubscriptionModel?.Properties.Any(o => o.IsPaid &&
                                                                                      _companySubscriptionModel?.Properties
                                                                                          .FirstOrDefault(p => p.Id == o.Id)
                                                                                          ?.IsPaid == false) == true;

    /// <summary>
    /// Feature labels passed to the Free, Core and Complete plan cards in BuildPlanCards.
    /// </summary>
    private List<string> _freeFeatures = new()
    {
        Resource.PlanFeaturesBoundaryMapping,
        Resource.PlanFeaturesBlockMapping,
        Resource.PlanFeaturesMapLines,
        Resource.PlanFeaturesDigitalCheckIn,
        Resource.PlanFeaturesAutoArrival,
        Resource.PlanFeaturesDashboard,
        Resource.PlanFeaturesCheckInReporting,
        Resource.PlanFeaturesInviteStaff,
        Resource.PlanFeaturesUploadDocuments
    };

    private List<string> _coreFeatures = new()
    {
        Resource.PlanFeaturesPropertyRisks,
        Resource.PlanFeaturesIncidents,
        Resource.PlanFeaturesEmergencyPlan,
        Resource.PlanFeaturesEODNotifications,
        Resource.PlanFeaturesGeolocatedRisks,
        Resource.PlanFeaturesIncidentReporting,
        Resource.PlanFeaturesRiskReporting
    };

    private List<string> _completeFeatures = new()
    {
        Resource.PlanFeaturesJobSelection,
        Resource.PlanFeaturesOnSiteKiosk,
        Resource.PlanFeaturesCheckInRules,
        Resource.PlanFeaturesCheckInQuestions,
        Resource.PlanFeaturesGeolocatedTasks,
        Resource.PlanFeaturesTasks,
        Resource.PlanFeaturesTaskFollowUpActions,
        Resource.PlanFeaturesTaskReporting,
        Resource.PlanFeaturesContractorManagement
    };

    /// <summary>
    /// Each of these three pricing texts is empty only when the tenant cannot self-serve and the
    /// server's current level is some other tier; so self-serve tenants see every price and others
    /// see just their own tier's price.
    /// </summary>
    private string FreePricingInfo => !CanSelfServe
        && _companySubscriptionDetails?.PropertySubscriptionLevel !=
        PropertySubscriptionLevel.Free
        ? string.Empty
        : _freePrice;

    private string CorePricingInfo => !CanSelfServe
                                      && _companySubscriptionDetails?.PropertySubscriptionLevel !=
                                      PropertySubscriptionLevel.Core
        ? string.Empty
        : _corePrice;

    private string CompletePricingInfo => !CanSelfServe
                                          && _companySubscriptionDetails?.PropertySubscriptionLevel !=
                                          PropertySubscriptionLevel.Complete
        ? string.Empty
        : _completePrice;
    
    /// <summary>
    /// Builds the cell style shared by both columns of a row; the emerald background is added only
    /// when the row's Id equals the PropertyId parameter.
    /// </summary>
    private string RowStyle(PropertySubscriptionModel context)
    {
        return new StyleBuilder()
               .AddStyle("overflow-wrap", "break-word")
               .AddStyle("max-width", "400px")
               .AddStyle("background-color", "var(--web-emerald-50)", PropertyId == context.Id)
               .Build();
    }

    /// <summary>
    /// Loads everything the tab shows; until _isLoading is cleared the builders render skeletons,
    /// so the order of assignments below matters less than finishing them all before that flag
    /// flips.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var user = await UserService.GetLoggedInUserAsync(false);
        // A missing user or a different active company ends initialization here, leaving
        // _isLoading true and the models null.
        if (user is null || user.ActiveCompanyId != CompanyId)
        {
            NavManager.NavigateToHome();
            return;
        }
        // Builds the baseline and then the editable copy from it; the change checks only see edits
        // if Copy yields property items separate from the baseline's.
        _companySubscriptionDetails = await SubscriptionService.GetCompanySubscriptionInfo(CompanyId);
        _originalCompanySubscriptionModel = _companySubscriptionDetails.ToModel();
        _companySubscriptionModel = _originalCompanySubscriptionModel.Copy();
        // Prices are fetched after the details and turned into display strings before loading
        // ends, so the plan cards never render with null prices.
        var planPricing = await SubscriptionService.GetPlanPricing();
        SetDisplayPrices(planPricing);
        // Clearing the flag then requesting a render swaps the skeletons for real content.
        _isLoading = false;
        await InvokeAsync(StateHasChanged);
    }
    
    /// <summary>
    /// JavaScript interop is set up here rather than in OnInitializedAsync because Blazor only
    /// allows JS calls once the component has rendered.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Runs once: the wrappers are kept for the component's lifetime.
        if (firstRender)
        {
            _chargebee = new ChargebeeInteropWrapper(Js);
            // Chargebee initialization is started without awaiting so the download wrapper can be
            // created in parallel; both are awaited below.
            var initChargebeeTask = _chargebee.Init();

            // The callbacks are attached before the init task is awaited, so they are in place as
            // soon as checkout can open.
            _chargebee.OnCheckoutSuccess = OnCheckoutSuccess;
            _chargebee.OnFailureToOpenCheckout = OnFailureToOpenCheckout;

            var downloadJob = DownloadFileWrapper.CreateInstance(Js);

            // Until these awaits finish, _chargebee and _downloadInterop may be uninitialized or
            // null, so OpenCheckout and the export depend on first render having completed.
            await initChargebeeTask;
            _downloadInterop = await downloadJob;
        }
    }

    /// <summary>
    /// Scrolls the highlighted property row into view when the PropertyId parameter changes.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // Only a change of PropertyId triggers work; re-renders that pass the same value do
        // nothing.
        if (_previousPropertyId != PropertyId)
        {
            if (PropertyId != null)
            {
                if (_pageScroll is null)
                {
                    _pageScroll = new PageScrollInteropWrapper(Js);
                    await _pageScroll.Init();
                }
                // The id string matches the span id that BuildPropertyRow writes on each property
                // name cell, which is how the element is found.
                await _pageScroll.ScrollToCenter(PropertyId.Value.ToString());
            }

            // Recorded even when PropertyId became null, so a later return to the same id scrolls
            // again.
            _previousPropertyId = PropertyId;
        }
    }

    /// <summary>
    /// Chooses between paying through checkout and saving directly; the Save button only calls this
    /// when SaveEnabled is true.
    /// </summary>
    private async Task Submit()
    {
        // Checkout is used only when the tenant can self-serve and the edit cannot skip it; every
        // other enabled case (no paid properties, or non-self-serve within the licence count)
        // saves straight away.
        if (CanSelfServe && !CanSkipCheckout)
        {
            await OpenCheckout();
        }
        else
        {
            await SaveImmediately();
        }
    }
    
    /// <summary>
    /// Asks the server for a checkout for the edited model and hands it to Chargebee; the purchase
    /// is finished later by OnCheckoutSuccess, not by this method.
    /// </summary>
    private async Task OpenCheckout()
    {
        _isSaving = true;

        var checkout =
            await SubscriptionService.GetCompanyPropertiesCheckout(CompanyId, _companySubscriptionModel.ToDto());
        // Any error code aborts: the VAT tax-removal failure gets its own localized message, every
        // other code shows the generic unknown-error text.
        if (checkout.ErrorCodes.Any())
        {
            _isSaving = false;
            var error = checkout.ErrorCodes.Contains(ErrorCode.CompanyVatNumberRemoveTaxFailure)
                ? ErrorCode.CompanyVatNumberRemoveTaxFailure.GetLocalizedDescription()
                : ErrorCode.Unknown.GetLocalizedDescription();
            Snackbar.Add(error, Severity.Error);
            return;
        }
        
        // The saving flag is cleared after the popup is opened, leaving Save enabled again while
        // the checkout is in progress.
        await _chargebee.OpenCheckout(checkout.Content);
        _isSaving = false;
    }

    /// <summary>
    /// Sends the edited model to the server without a checkout and, on success, resets the baseline
    /// to what the server returned.
    /// </summary>
    private async Task SaveImmediately()
    {
        _isSaving = true;
        var result = await SubscriptionService.UpdateCompanyPropertiesSubscription(CompanyId,
            _companySubscriptionModel.ToDto());
        // A null result leaves the edits in place and only re-enables the buttons; no message is
        // shown here.
        if (result is null)
        {
            _isSaving = false;
            return;
        }
        // Replacing details, baseline and copy together makes HasChangedSubscription false again,
        // so Save disables and Export re-enables.
        _companySubscriptionDetails = result;
        _originalCompanySubscriptionModel = _companySubscriptionDetails.ToModel();
        _companySubscriptionModel = _originalCompanySubscriptionModel.Copy();
        // The cached user is refreshed because the subscription change is stored on it as well as
        // on the server.
        await UserService.RefreshCachedUser();
        Snackbar.Add(Resource.Saved, Severity.Success);
        await InvokeAsync(StateHasChanged);
        _isSaving = false;
    }

    /// <summary>
    /// Handles clicks on the tier cards in BuildPlanSelection by changing the edited model's level.
    /// </summary>
    private void OnTierSelected(PropertySubscriptionLevel selectedSubscriptionLevel)
    {
        // Clicking the already selected tier is a no-op.
        if (selectedSubscriptionLevel == _companySubscriptionModel.PropertySubscriptionLevel) return;

        // Tenants that cannot self-serve cannot change tiers here, and Enterprise is never
        // selectable from this page.
        if (!CanSelfServe || selectedSubscriptionLevel == PropertySubscriptionLevel.Enterprise) return;

        _companySubscriptionModel.PropertySubscriptionLevel = selectedSubscriptionLevel;
        // The render request is not awaited; the event callback that called this also re-renders
        // the component.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Display strings produced by SetDisplayPrices; null until OnInitializedAsync has loaded
    /// pricing.
    /// </summary>
    private string _freePrice;
    private string _corePrice;
    private string _completePrice;

    /// <summary>
    /// One flag shared by all three plan cards, so toggling the feature list on one card opens or
    /// closes it on all of them.
    /// </summary>
    private bool _isDropdownOpen = false;

    /// <summary>
    /// Converts the cent prices returned by the service into display strings; Free is fixed at
    /// zero.
    /// </summary>
    private void SetDisplayPrices(Dictionary<PropertySubscriptionLevel, int> planPricing)
    {
        _freePrice = FormatPrice(0);
        // The dictionary indexer throws KeyNotFoundException if Core or Complete is absent from
        // the pricing.
        _corePrice = FormatPrice(planPricing[PropertySubscriptionLevel.Core]);
        _completePrice = FormatPrice(planPricing[PropertySubscriptionLevel.Complete]);
    }
    
    /// <summary>
    /// Formats a whole number of cents as a dollar amount, dropping the decimals when they are
    /// zero.
    /// </summary>
    private string FormatPrice(int priceInCents)
    {
        // Example: 1999 gives dollars 19 and cents 99, shown as "$19.99"; 2000 gives "$20"; 505
        // gives "$5.05" because cents are padded to two digits.
        var dollars = Math.DivRem(priceInCents, 100, out var cents);
        return cents != 0 ? $"${dollars}.{cents:00}" : $"${dollars}";
    }

    /// <summary>
    /// Decides whether the edited model differs from the baseline enough to count as a change for
    /// Save, Cancel and Export.
    /// </summary>
    private bool CheckChangedSubscription()
    {
        // Before loading finishes nothing counts as changed.
        if (_originalCompanySubscriptionModel is null || _companySubscriptionModel is null) return false;
        // From Free, only a new tier with at least one paid property is a change; picking Core
        // with every switch off returns false.
        if (_originalCompanySubscriptionModel.PropertySubscriptionLevel == PropertySubscriptionLevel.Free)
            return _originalCompanySubscriptionModel.PropertySubscriptionLevel !=
                   _companySubscriptionModel.PropertySubscriptionLevel && _companySubscriptionModel.Properties.Any(p => p.IsPaid);

        // Otherwise a different level, or any baseline property without a same-Id item with the
        // same IsPaid, is a change; for example baseline property B unpaid but switched on now has
        // no match, so the result is true.
        return _originalCompanySubscriptionModel.PropertySubscriptionLevel !=
               _companySubscriptionModel.PropertySubscriptionLevel ||
               _originalCompanySubscriptionModel.Properties.Any(p =>
                   !_companySubscriptionModel.Properties.Any(p2 => p.Id == p2.Id && p.IsPaid == p2.IsPaid));
    }

    /// <summary>
    /// Decides whether the edited model can be saved without going through Chargebee checkout.
    /// </summary>
    private bool CheckCanSkipCheckout()
    {
        if (_originalCompanySubscriptionModel is null || _companySubscriptionModel is null) return false;
        // Paid count of the edited model, compared below with the licences already bought.
        var paidPropertyCount = _companySubscriptionModel.Properties.Count(p => p.IsPaid);
        // With no paid properties there is nothing to charge, so saving directly is allowed
        // regardless of tier.
        if (paidPropertyCount == 0) return true;
        // Any tier change with paid properties always requires checkout.
        if (_companySubscriptionModel.PropertySubscriptionLevel != _originalCompanySubscriptionModel.PropertySubscriptionLevel)
            return false;
        // Both comparisons use the server snapshot's licence count; for instance with 3 licences,
        // 3 paid properties pass both and 2 pass only the second.
        var hasSameNumberOfPaidLicences = paidPropertyCount == _companySubscriptionDetails!.NumPaidPropertyLicences;
        var hasSameOrLessPaidLicences = paidPropertyCount <= _companySubscriptionDetails!.NumPaidPropertyLicences;
        // True when at least one baseline property has no same-Id item with the same IsPaid in the
        // edited model, i.e. some paid flag was switched or a property is missing.
        var hasNoRemovedPaidProperties = _originalCompanySubscriptionModel.Properties.Any(p =>
            !_companySubscriptionModel.Properties.Any(p2 => p.Id == p2.Id && p.IsPaid == p2.IsPaid));
        // Self-serve tenants need exactly the purchased number of paid properties; others may use
        // up to that number; both also require the flag above.
        return CanSelfServe ? (hasSameNumberOfPaidLicences && hasNoRemovedPaidProperties) : (hasSameOrLessPaidLicences && hasNoRemovedPaidProperties);
        
    }

    /// <summary>
    /// Wired to the Chargebee wrapper in OnAfterRenderAsync; reports that the checkout popup could
    /// not be opened.
    /// </summary>
    private void OnFailureToOpenCheckout()
    {
        Snackbar.Add(Resource.FailedToOpenCheckout, Severity.Error);
    }

    /// <summary>
    /// Called by the Chargebee wrapper after a successful payment; it asks the server to complete
    /// the checkout and then resets the page as SaveImmediately does.
    /// </summary>
    private async Task OnCheckoutSuccess(string checkoutId)
    {
        _isSaving = true;
        // Going through InvokeAsync lets this run from the interop callback and still render on
        // the component's dispatcher.
        await InvokeAsync(StateHasChanged);
        var result = await SubscriptionService.CompleteCompanyPropertiesCheckout(CompanyId, checkoutId);
        // A null completion result re-enables the buttons and keeps the edits.
        if (result is null)
        {
            _isSaving = false;
            await InvokeAsync(StateHasChanged);
            return;
        }
        // The server's result becomes the new baseline, so the saved state and the edited copy
        // match again.
        _companySubscriptionDetails = result;
        _originalCompanySubscriptionModel = _companySubscriptionDetails.ToModel();
        _companySubscriptionModel = _originalCompanySubscriptionModel.Copy();
        await UserService.RefreshCachedUser();
        _isSaving = false;
        Snackbar.Add(Resource.Saved, Severity.Success);
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Only the Chargebee wrapper is disposed; the null check covers disposal before the first
    /// render created it.
    /// </summary>
    public void Dispose()
    {
        _chargebee?.Dispose();
    }

    /// <summary>
    /// Downloads the owned property list from the server and saves it in the browser under the
    /// server-supplied file name.
    /// </summary>
    private async Task DownloadPropertySubscriptionList()
    {
        var file = await SubscriptionService.GetOwnedPropertyListForDownload(CompanyId);
        // A null file means nothing to download and nothing is shown.
        if (file is not null)
        {
            await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
        }
    }

    /// <summary>
    /// Discards edits after confirmation by replacing the edited model with a fresh copy of the
    /// baseline.
    /// </summary>
    private async Task Cancel()
    {
        // Without changes there is nothing to discard, so no dialog appears.
        if (HasChangedSubscription is false) return;
        var result = await _confirmationDialogRef.Show();
        if (result != ConfirmationDialog.DialogResult.Yes) return;
        // The table then shows the new copy's items, so switches revert to their saved states.
        _companySubscriptionModel = _originalCompanySubscriptionModel.Copy();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Row filter passed to the table; a null, empty or whitespace search shows every property.
    /// </summary>
    private bool Filter(PropertySubscriptionModel property)
    {
        // Non-blank text is matched against the property name only.
        if (string.IsNullOrWhiteSpace(_searchText))
        {
            return true;
        }
        
        return property.Name.MatchesFilter(_searchText);
    }

    /// <summary>
    /// Flips the shared dropdown flag; the event callback re-renders so every plan card receives
    /// the new value.
    /// </summary>
    private void ToggleDropdowns()
    {
        _isDropdownOpen = !_isDropdownOpen;
    }

    /// <summary>
    /// Builds the whole tab by hand: the discard dialog, the Plans section, the Properties section
    /// and the Cancel and Save footer. Sequence numbers are fixed per source position so Blazor's
    /// diff can match elements between renders; gaps leave room for helpers that use sequence plus
    /// one onwards.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog is rendered hidden and shown only from Cancel.
        builder.OpenComponent<ConfirmationDialog>(0);
        builder.AddComponentParameter(1, "Icon", "icon-save-01");
        builder.AddComponentParameter(2, "IconColor", IconColor.Success);
        builder.AddComponentParameter(3, "Heading", Resource.DiscardChanges);
        builder.AddComponentParameter(4, "Subheading", Resource.DiscardChangesWarning);
        builder.AddComponentParameter(5, "YesActionButtonType", ButtonType.Primary);
        builder.AddComponentParameter(6, "NoActionText", Resource.KeepEditing);
        // The captured reference is what Cancel uses to open the dialog.
        builder.AddComponentReferenceCapture(7, value => _confirmationDialogRef = (ConfirmationDialog)value);
        builder.CloseComponent();

        // Everything from here is nested inside one container div, closed by the last two
        // CloseElement calls.
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "container");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "d-flex flex-column gap-6");
        builder.AddContent(22, SectionHeader(Resource.Plans, Resource.PlanUpdateYourPropertiesPlanAndReviewLicences));
        AddDivider(builder, 23);
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "plan-container");
        builder.AddContent(27, (RenderFragment)BuildPlanCards);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "d-flex flex-column gap-6");
        builder.AddContent(32, SectionHeader(Resource.Properties, Resource.ManageYourPropertiesPlan));
        AddDivider(builder, 33);

        builder.OpenComponent<FormSection>(40);
        builder.AddComponentParameter(41, "Title", Resource.PropertyLicences);
        builder.AddComponentParameter(42, "OverrideWrapperClass", "left-aligned-form-section");
        builder.AddComponentParameter(43, "DarkDivider", true);
        builder.AddComponentParameter(44, "SubtitleContent", (RenderFragment)BuildLicenceSubtitle);
        builder.AddComponentParameter(45, "MainContent", (RenderFragment)BuildLicenceSummary);
        builder.CloseComponent();

        builder.OpenComponent<FormSection>(50);
        builder.AddComponentParameter(51, "OverrideWrapperClass", "left-aligned-form-section");
        builder.AddComponentParameter(52, "DarkDivider", true);
        builder.AddComponentParameter(53, "PreContent", (RenderFragment)BuildPlanSelection);
        builder.AddComponentParameter(54, "MainContent", (RenderFragment)BuildPropertyTable);
        builder.CloseComponent();

        // The footer holds Cancel and Save, right-aligned.
        builder.OpenElement(60, "div");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "my-4 gap-4 d-flex justify-end");

        builder.OpenComponent<BrirobexButton>(63);
        builder.AddComponentParameter(64, "Type", ButtonType.Tertiary);
        // Cancel stays enabled even without changes; the handler itself returns early when nothing
        // changed.
        builder.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddComponentParameter(66, "Disabled", _isSaving);
        builder.AddComponentParameter(67, "ChildContent", TextContent(Resource.Cancel));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(70);
        builder.AddComponentParameter(71, "Type", ButtonType.Primary);
        builder.AddComponentParameter(72, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
        // Save is disabled whenever SaveEnabled is false and shows a spinner while a save or
        // checkout call is running.
        builder.AddComponentParameter(73, "Disabled", !SaveEnabled);
        builder.AddComponentParameter(74, "Loading", _isSaving);
        builder.AddComponentParameter(75, "ChildContent", TextContent(Resource.Save));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps a plain string as a RenderFragment for ChildContent parameters.
    /// </summary>
    private static RenderFragment TextContent(string text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Renders a BrirobexText with the given style; it uses sequence through sequence plus 4, so
    /// callers space calls by 10.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, FontSize size, FontWeight weight,
        FontColor color, string text)
    {
        builder.OpenComponent<BrirobexText>(sequence);
        builder.AddComponentParameter(sequence + 1, "Size", size);
        builder.AddComponentParameter(sequence + 2, "Weight", weight);
        builder.AddComponentParameter(sequence + 3, "Color", (FontColor?)color);
        builder.AddComponentParameter(sequence + 4, "ChildContent", TextContent(text));
        builder.CloseComponent();
    }

    /// <summary>
    /// Light grey divider; uses sequence and sequence plus 1.
    /// </summary>
    private static void AddDivider(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<MudDivider>(sequence);
        builder.AddComponentParameter(sequence + 1, "Style", "border-color: var(--web-gray-200)");
        builder.CloseComponent();
    }

    /// <summary>
    /// Rectangle placeholder shown while loading; uses sequence through sequence plus 3.
    /// </summary>
    private static void AddSkeleton(RenderTreeBuilder builder, int sequence, string height, string width)
    {
        builder.OpenComponent<MudSkeleton>(sequence);
        builder.AddComponentParameter(sequence + 1, "SkeletonType", SkeletonType.Rectangle);
        builder.AddComponentParameter(sequence + 2, "Height", height);
        builder.AddComponentParameter(sequence + 3, "Width", width);
        builder.CloseComponent();
    }

    /// <summary>
    /// Title over subtitle block used for the Plans and Properties section headings.
    /// </summary>
    private static RenderFragment SectionHeader(string title, string subtitle) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
        AddText(builder, 10, FontSize.TextLg, FontWeight.Bold, FontColor.Primary, title);
        AddText(builder, 20, FontSize.TextMd, FontWeight.Medium, FontColor.Tertiary, subtitle);
        builder.CloseElement();
    };

    /// <summary>
    /// Plan overview cards: three skeletons while loading, otherwise Free, Core and Complete cards
    /// followed by the Enterprise contact frame.
    /// </summary>
    private void BuildPlanCards(RenderTreeBuilder builder)
    {
        // Skeleton and card branches use separate sequence ranges so the diff does not treat a
        // skeleton as a card.
        if (_isLoading)
        {
            AddSkeleton(builder, 0, "300px", "284px");
            AddSkeleton(builder, 10, "300px", "284px");
            AddSkeleton(builder, 20, "300px", "284px");
            return;
        }

        // These cards get the raw prices, not the *PricingInfo properties, so every tier's price
        // is shown here regardless of self-serve.
        AddPlanCard(builder, 30, PropertySubscriptionLevel.Free, _freePrice, _freeFeatures);
        AddPlanCard(builder, 40, PropertySubscriptionLevel.Core, _corePrice, _coreFeatures);
        AddPlanCard(builder, 50, PropertySubscriptionLevel.Complete, _completePrice, _completeFeatures);

        // The Enterprise offer has no price card; it is a framed block with a contact link built
        // by BuildEnterpriseOffer.
        builder.OpenComponent<LayoutFrame>(60);
        builder.AddComponentParameter(61, "Class", "pa-0 w100");
        builder.AddComponentParameter(62, "HasBorder", true);
        builder.AddComponentParameter(63, "Shadow", Shadow.Lg);
        builder.AddComponentParameter(64, "ChildContent", (RenderFragment)BuildEnterpriseOffer);
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds one plan card wired to the shared dropdown flag; uses sequence through sequence plus 5,
    /// so callers space cards by 10.
    /// </summary>
    private void AddPlanCard(RenderTreeBuilder builder, int sequence, PropertySubscriptionLevel tier,
        string pricingInfo, List<string> features)
    {
        builder.OpenComponent<PlanCard>(sequence);
        builder.AddComponentParameter(sequence + 1, "SubscriptionTier", tier);
        builder.AddComponentParameter(sequence + 2, "PricingInfo", pricingInfo);
        builder.AddComponentParameter(sequence + 3, "OnToggleDropdown", EventCallback.Factory.Create(this, ToggleDropdowns));
        builder.AddComponentParameter(sequence + 4, "Features", features);
        builder.AddComponentParameter(sequence + 5, "IsDropdownOpen", _isDropdownOpen);
        builder.CloseComponent();
    }

    /// <summary>
    /// Static content for the Enterprise frame: heading, icon with text, and a link to the contact
    /// page opened in a new tab.
    /// </summary>
    private static void BuildEnterpriseOffer(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Class", "plan-enterprise-header");
        builder.AddComponentParameter(2, "Size", FontSize.TextLg);
        builder.AddComponentParameter(3, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(4, "Color", (FontColor?)FontColor.Primary);
        builder.AddComponentParameter(5, "ChildContent", TextContent(Resource.PlanLookingForSomethingMoreCustom));
        builder.CloseComponent();

        AddDivider(builder, 10);

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "plan-enterprise-content-wrapper");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "plan-enterprise-content");

        builder.OpenComponent<BrirobexFeaturedIcon>(24);
        builder.AddComponentParameter(25, "Icon", "icon-lightning-01");
        builder.AddComponentParameter(26, "Size", IconSize.Xxs);
        builder.AddComponentParameter(27, "Color", IconColor.Warning);
        builder.CloseComponent();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "plan-enterprise-text");
        AddText(builder, 40, FontSize.TextLg, FontWeight.Bold, FontColor.Tertiary, Resource.SubscriptionTypeEnterprise);
        AddText(builder, 50, FontSize.TextSm, FontWeight.Light, FontColor.Tertiary, Resource.PlanContactUsForCustomSolution);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenComponent<BrirobexButton>(60);
        builder.AddComponentParameter(61, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(62, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(63, "Style", "position: relative; top: 4px");
        builder.AddComponentParameter(64, "ButtonStyle", "font-weight: bold");
        builder.AddComponentParameter(65, "Href", MarketingWebsiteUrls.ContactUs);
        builder.AddComponentParameter(66, "OpenLinkInNewtab", true);
        builder.AddComponentParameter(67, "EndIcon", "icon-arrow-up-right");
        // The label is lower-cased and then capitalized, so only its first letter stays upper
        // case.
        builder.AddComponentParameter(68, "ChildContent", TextContent(Resource.ContactUs.ToLower().Capitalize()));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Subtitle for the licence section: explanatory text followed by a link-styled contact button.
    /// </summary>
    private static void BuildLicenceSubtitle(RenderTreeBuilder builder)
    {
        AddText(builder, 0, FontSize.TextSm, FontWeight.Light, FontColor.Tertiary, Resource.ToChangeTheAmountOfLicences);

        builder.OpenComponent<BrirobexButton>(10);
        builder.AddComponentParameter(11, "Href", Links.ContactUs);
        builder.AddComponentParameter(12, "Type", ButtonType.PrimaryLink);
        builder.AddComponentParameter(13, "ButtonStyle", "font-weight: bold");
        builder.AddComponentParameter(14, "Size", ButtonSize.Md);
        builder.AddComponentParameter(15, "ChildContent", TextContent(Resource.ContactUs.ToLower()));
        builder.CloseComponent();
    }

    /// <summary>
    /// Licence summary card, or a single skeleton while loading.
    /// </summary>
    private void BuildLicenceSummary(RenderTreeBuilder builder)
    {
        if (_isLoading)
        {
            AddSkeleton(builder, 0, "100px", "100%");
            return;
        }

        builder.OpenComponent<Card>(10);
        builder.AddComponentParameter(11, "ContentClass", "pa-6");
        builder.AddComponentParameter(12, "CardContent", (RenderFragment)BuildLicenceUsage);
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows the purchased licence count, a used-of-paid sentence and a progress bar, all from the
    /// server snapshot, so toggling switches does not move them until saved.
    /// </summary>
    private void BuildLicenceUsage(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex pb-4");

        builder.OpenComponent<BrirobexText>(10);
        builder.AddComponentParameter(11, "Color", (FontColor?)FontColor.Tertiary);
        builder.AddComponentParameter(12, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(13, "Size", FontSize.DisplayXs);
        builder.AddComponentParameter(14, "Style", "margin-right: 6px");
        // The count is rendered through a lambda so it reads the current details at render time.
        builder.AddComponentParameter(15, "ChildContent",
            (RenderFragment)(content => content.AddContent(0, _companySubscriptionDetails.NumPaidPropertyLicences)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(20);
        builder.AddComponentParameter(21, "Size", FontSize.TextLg);
        builder.AddComponentParameter(22, "Class", "mb-2 align-self-center");
        builder.AddComponentParameter(23, "ChildContent", TextContent(Resource.PropertyLicences.ToLower()));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<BrirobexText>(30);
        builder.AddComponentParameter(31, "class", "pb-3");
        // The format string receives used licences first, then paid licences.
        builder.AddComponentParameter(32, "ChildContent", TextContent(string.Format(Resource.ActivePropertyLicenceCountFormat,
            _companySubscriptionDetails.NumUsedPropertyLicenses, _companySubscriptionDetails.NumPaidPropertyLicences)));
        builder.CloseComponent();

        // Bar value is the used licences against a maximum of the paid licences, both converted to
        // double as the parameters require.
        builder.OpenComponent<MudProgressLinear>(40);
        builder.AddComponentParameter(41, "Color", MudBlazor.Color.Primary);
        builder.AddComponentParameter(42, "Rounded", true);
        builder.AddComponentParameter(43, "Size", MudBlazor.Size.Medium);
        builder.AddComponentParameter(44, "Value", (double)_companySubscriptionDetails.NumUsedPropertyLicenses);
        builder.AddComponentParameter(45, "Max", (double)_companySubscriptionDetails.NumPaidPropertyLicences);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Left column of the properties section: tier cards, search box, export button and the warning
    /// notes.
    /// </summary>
    private void BuildPlanSelection(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4");
        builder.AddAttribute(2, "style", "max-width: 350px");

        AddText(builder, 10, FontSize.TextLg, FontWeight.Bold, FontColor.Primary, Resource.SelectYourPlan);

        if (_isLoading)
        {
            AddSkeleton(builder, 20, "100px", "100%");
            AddSkeleton(builder, 30, "100px", "100%");
            AddSkeleton(builder, 40, "100px", "100%");
        }
        else
        {
            // Each tier card reports the edited model's current level and routes its click to
            // OnTierSelected with its own tier.
            builder.OpenComponent<BillingPlanCard>(50);
            builder.AddComponentParameter(51, "SubscriptionTier", PropertySubscriptionLevel.Core);
            builder.AddComponentParameter(52, "CurrentSubscriptionLevel", _companySubscriptionModel.PropertySubscriptionLevel);
            builder.AddComponentParameter(53, "OnClick",
                EventCallback.Factory.Create(this, () => OnTierSelected(PropertySubscriptionLevel.Core)));
            builder.AddComponentParameter(54, "PricingInfo", CorePricingInfo);
            builder.AddComponentParameter(55, "IsSelectable", CanSelfServe);
            builder.CloseComponent();

            builder.OpenComponent<BillingPlanCard>(60);
            builder.AddComponentParameter(61, "SubscriptionTier", PropertySubscriptionLevel.Complete);
            builder.AddComponentParameter(62, "CurrentSubscriptionLevel", _companySubscriptionModel.PropertySubscriptionLevel);
            builder.AddComponentParameter(63, "IsSelectable", CanSelfServe);
            builder.AddComponentParameter(64, "OnClick",
                EventCallback.Factory.Create(this, () => OnTierSelected(PropertySubscriptionLevel.Complete)));
            builder.AddComponentParameter(65, "PricingInfo", CompletePricingInfo);
            builder.CloseComponent();

            // The Enterprise card is never selectable, and OnTierSelected ignores it anyway.
            builder.OpenComponent<BillingPlanCard>(70);
            builder.AddComponentParameter(71, "SubscriptionTier", PropertySubscriptionLevel.Enterprise);
            builder.AddComponentParameter(72, "CurrentSubscriptionLevel", _companySubscriptionModel.PropertySubscriptionLevel);
            builder.AddComponentParameter(73, "IsSelectable", false);
            builder.AddComponentParameter(74, "OnClick",
                EventCallback.Factory.Create(this, () => OnTierSelected(PropertySubscriptionLevel.Enterprise)));
            builder.CloseComponent();
        }

        builder.OpenComponent<BrirobexText>(80);
        builder.AddComponentParameter(81, "Class", "mt-4");
        builder.AddComponentParameter(82, "Style", "word-wrap: break-word");
        builder.AddComponentParameter(83, "ChildContent", TextContent(Resource.SearchYourProperties));
        builder.CloseComponent();

        // Search input bound to _searchText; disabled while loading or when the company has no
        // properties.
        builder.OpenComponent<BrirobexInput<string>>(90);
        builder.AddComponentParameter(91, "Class", "search-input");
        builder.AddComponentParameter(92, "Disabled", _isLoading || !HasProperties);
        // Immediate pushes each keystroke to ValueChanged, so the table filters as the user types.
        builder.AddComponentParameter(93, "Immediate", true);
        builder.AddComponentParameter(94, "Icon", "icon-search-sm");
        builder.AddComponentParameter(95, "Placeholder", Resource.Search);
        builder.AddComponentParameter(96, "MaxLength", 50);
        builder.AddComponentParameter(97, "Value", _searchText);
        // The event callback re-renders the component after the assignment, which re-applies
        // Filter.
        builder.AddComponentParameter(98, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(100);
        builder.AddComponentParameter(101, "StartIcon", "icon-download-01");
        builder.AddComponentParameter(102, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(103, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, DownloadPropertySubscriptionList));
        // Export is offered only after loading, with properties present and no unsaved changes.
        builder.AddComponentParameter(104, "Disabled", _isLoading || HasChangedSubscription || !HasProperties);
        builder.AddComponentParameter(105, "ChildContent", TextContent(Resource.ExportAll));
        builder.CloseComponent();

        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "d-flex flex-column gap-2 justify-end");

        // Error note when a tenant that cannot self-serve has switched on more paid properties
        // than licences; with either side null the lifted comparison is false and no note appears.
        if (!CanSelfServe &&
            _companySubscriptionModel?.Properties.Count(p => p.IsPaid) > _companySubscriptionDetails?.NumPaidPropertyLicences)
        {
            builder.OpenComponent<NoteBox>(120);
            builder.AddComponentParameter(121, "Severity", Severity.Error);
            builder.AddComponentParameter(122, "ChildContent", (RenderFragment)BuildLicenceLimitNote);
            builder.CloseComponent();
        }

        // Warns when a property paid in the baseline has been switched off.
        if (IsDowngrade)
        {
            AddWarningNote(builder, 130, Resource.DowngradePropertyWarning);
        }

        // Self-serve only: warns that turning off every paid property moves the company back to
        // free, when at least one was paid before.
        if (CanSelfServe && _companySubscriptionModel != null &&
            !_companySubscriptionModel.Properties.Any(p => p.IsPaid) &&
            _originalCompanySubscriptionModel.Properties.Any(p => p.IsPaid))
        {
            AddWarningNote(builder, 140, Resource.DowngradeToFreeWarning);
        }

        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Error note content: message, a non-breaking space so it does not collapse, then a contact
    /// link opened in a new tab.
    /// </summary>
    private static void BuildLicenceLimitNote(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddContent(1, Resource.TooManyPropertiesSelectedGetMoreLicences);
        builder.AddContent(2, "\u00A0");
        builder.CloseElement();

        builder.OpenElement(3, "a");
        builder.AddAttribute(4, "href", Links.ContactUs);
        builder.AddAttribute(5, "style", "color: var(--web-emerald);");
        builder.AddAttribute(6, "target", "_blank");
        builder.AddContent(7, Resource.ContactSupport);
        builder.CloseElement();
    }

    /// <summary>
    /// Warning note with the shared icon and prefix; uses sequence through sequence plus 4.
    /// </summary>
    private static void AddWarningNote(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<NoteBox>(sequence);
        builder.AddComponentParameter(sequence + 1, "Icon", "icon-alert-triangle");
        builder.AddComponentParameter(sequence + 2, "Severity", Severity.Warning);
        builder.AddComponentParameter(sequence + 3, "TextPrefix", Resource.Note);
        builder.AddComponentParameter(sequence + 4, "ChildContent", TextContent(text));
        builder.CloseComponent();
    }

    /// <summary>
    /// Property table, or one tall skeleton while loading.
    /// </summary>
    private void BuildPropertyTable(RenderTreeBuilder builder)
    {
        if (_isLoading)
        {
            AddSkeleton(builder, 0, "800px", "100%");
            return;
        }

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "table-container");

        builder.OpenComponent<StandardTable<PropertySubscriptionModel>>(20);
        // Falls back to an empty list when the edited model is null, so the table shows its empty
        // state instead of failing.
        builder.AddComponentParameter(21, "Items",
            _companySubscriptionModel?.Properties ?? new List<PropertySubscriptionModel>());
        builder.AddComponentParameter(22, "Loading", _isSaving);
        // The table calls Filter per row; empty data and empty filter results each get their own
        // state content.
        builder.AddComponentParameter(23, "FilterFunc", new Func<PropertySubscriptionModel, bool>(Filter));
        builder.AddComponentParameter(24, "HeaderContent", (RenderFragment)BuildTableHeader);
        builder.AddComponentParameter(25, "DataEmptyStateContent", (RenderFragment)BuildNoPropertiesState);
        builder.AddComponentParameter(26, "FilterEmptyStateContent", (RenderFragment)BuildNoSearchResultsState);
        builder.AddComponentParameter(27, "RowTemplate", (RenderFragment<PropertySubscriptionModel>)BuildPropertyRow);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Two sortable columns: property name and paid flag.
    /// </summary>
    private static void BuildTableHeader(RenderTreeBuilder builder)
    {
        AddSortableHeader(builder, 0, c => c.Name, Resource.Property);
        AddSortableHeader(builder, 10, c => c.IsPaid, Resource.Active);
    }

    /// <summary>
    /// Table header cell whose sort label orders rows by the given key, ascending first.
    /// </summary>
    private static void AddSortableHeader(RenderTreeBuilder builder, int sequence,
        Func<PropertySubscriptionModel, object> sortBy, string title)
    {
        builder.OpenComponent<MudTh>(sequence);
        builder.AddComponentParameter(sequence + 1, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTableSortLabel<PropertySubscriptionModel>>(0);
            header.AddComponentParameter(1, "SortBy", sortBy);
            header.AddComponentParameter(2, "InitialDirection", MudBlazor.SortDirection.Ascending);
            header.AddComponentParameter(3, "ChildContent", TextContent(title));
            header.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Large circled icon used by both empty states.
    /// </summary>
    private static RenderFragment IconCircleContent(string icon) => builder =>
    {
        builder.OpenComponent<IconCircle>(0);
        builder.AddComponentParameter(1, "Icon", icon);
        builder.AddComponentParameter(2, "Size", 104);
        builder.CloseComponent();
    };

    /// <summary>
    /// Shown when the company has no properties at all.
    /// </summary>
    private static void BuildNoPropertiesState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        builder.AddComponentParameter(1, "Heading", Resource.NoPropertiesHeading);
        builder.AddComponentParameter(2, "Icon", IconCircleContent("icon-location-property"));
        builder.AddComponentParameter(3, "Message", (RenderFragment)(message =>
        {
            message.OpenComponent<BrirobexText>(0);
            message.AddComponentParameter(1, "ChildContent", TextContent(Resource.NoPropertiesMessage));
            message.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shown when properties exist but none match the search; it echoes the search text and offers
    /// to clear it.
    /// </summary>
    private void BuildNoSearchResultsState(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableEmptyState>(0);
        builder.AddComponentParameter(1, "Heading", string.Format(Resource.NoFound, Resource.Properties.ToTitleCase()));
        builder.AddComponentParameter(2, "Message", (RenderFragment)(message =>
        {
            message.OpenElement(0, "div");
            message.AddAttribute(1, "class", "mb-1");

            message.OpenComponent<BrirobexText>(10);
            message.AddComponentParameter(11, "Size", FontSize.TextSm);
            message.AddComponentParameter(12, "Weight", FontWeight.Regular);
            message.AddComponentParameter(13, "ChildContent",
                TextContent(string.Format(Resource.SearchNotMatchResults, _searchText, Resource.Properties.ToLower())));
            message.CloseComponent();

            message.OpenComponent<BrirobexText>(20);
            message.AddComponentParameter(21, "Size", FontSize.TextSm);
            message.AddComponentParameter(22, "Weight", FontWeight.Regular);
            message.AddComponentParameter(23, "ChildContent", TextContent(string.Format(Resource.TryAgainOrAdd, _searchText)));
            message.CloseComponent();

            message.CloseElement();
        }));
        builder.AddComponentParameter(3, "Icon", IconCircleContent("icon-search-sm"));
        builder.AddComponentParameter(4, "Controls", (RenderFragment)(controls =>
        {
            controls.OpenComponent<BrirobexButton>(0);
            controls.AddComponentParameter(1, "Type", ButtonType.Secondary);
            // Clearing the text through an event callback re-renders the component, which brings
            // back all rows.
            controls.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _searchText = ""));
            controls.AddComponentParameter(3, "Size", ButtonSize.Md);
            controls.AddComponentParameter(4, "ChildContent", TextContent(Resource.ClearSearch));
            controls.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Row template: a name cell and a paid switch cell, both styled by RowStyle so the highlight
    /// covers the whole row.
    /// </summary>
    private RenderFragment BuildPropertyRow(PropertySubscriptionModel context) => builder =>
    {
        builder.OpenComponent<MudTd>(0);
        // RowStyle is evaluated per cell at render time, so a new PropertyId moves the highlight
        // on the next render.
        builder.AddComponentParameter(1, "Style", RowStyle(context));
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(0, "span");
            // The id is the target that OnParametersSetAsync scrolls to.
            cell.AddAttribute(1, "id", context.Id);
            cell.AddContent(2, context.Name);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTd>(10);
        builder.AddComponentParameter(11, "Style", RowStyle(context));
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(cell =>
        {
            // The switch edits the row's item in the edited model directly; no copy is made.
            cell.OpenComponent<BrirobexSwitch<bool>>(0);
            cell.AddComponentParameter(1, "Checked", context.IsPaid);
            // Setting IsPaid here is what HasChangedSubscription, IsDowngrade and the licence
            // checks detect on the re-render that follows.
            cell.AddComponentParameter(2, "CheckedChanged",
                EventCallback.Factory.Create<bool>(this, value => context.IsPaid = value));
            cell.CloseComponent();
        }));
        builder.CloseComponent();
    };
}
