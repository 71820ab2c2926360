/*
 * Shows one contractor of a company to a company admin: its name, an approval status selector, an
 * info banner and, when the contractor has the documents feature, its non-deleted documents with
 * search and an add-document dialog. OnInitializedAsync runs its checks in order. Non-admins are
 * sent home, a missing contractor sends the user back to the list, and a contractor without the
 * feature opens the paywall dialog instead of loading documents. BuildRenderTree only reads the
 * fields these steps and the dialog callbacks set. RefreshDocuments serves both the first load and
 * the add dialog's DocumentAdded callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Banners;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Contractors;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.CompanyDocuments;
using Portable.Dtos.Contractors;
using Portable.Dtos.Extensions;

namespace Brirobex.WebBlazor.Client.Pages.Contractors;

[Route("/companies/{CompanyId:long}/contractors/{ContractorId:long}")]
public class ContractorPage : ComponentBase
{
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public long ContractorId { get; set; }

    [Inject] private IUserService UserService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ICompanyContractorService CompanyContractorService { get; set; }

    /// <summary>
    /// Null until OnInitializedAsync loads it. While null, BuildRenderTree draws only the title,
    /// and RefreshDocuments assumes it has already been set.
    /// </summary>
    private ContractorDto? _contractor = null;
    private List<CompanyDocumentDto> _documents = new();
    private bool _loadingDocs = true;
    /// <summary>
    /// Shared search term: the page header and the document table both bind to it and write it
    /// back, so typing in either one updates the other.
    /// </summary>
    private string? _searchText = null;
    private bool _addDocumentDialogVisible = false;
    private bool _featureLockedDialogVisible = false;
    private bool HasDocumentsFeature => _contractor?.DocumentsFeatureEnabled ?? false;

    private const string AddIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13h-5v5c0 .55-.45 1-1 1s-1-.45-1-1v-5H6c-.55 0-1-.45-1-1s.45-1 1-1h5V6c0-.55.45-1 1-1s1 .45 1 1v5h5c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";
    private const string InfoIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11 7h2v2h-2zm0 4h2v6h-2zm1-9C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.41 0-8-3.59-8-8s3.59-8 8-8 8 3.59 8 8-3.59 8-8 8z\"/>";

    /// <summary>
    /// Sequence numbers are fixed literals that Blazor uses to match frames between renders. Give
    /// new frames new numbers instead of renumbering the existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Contractors);
        builder.CloseComponent();

        // Stops after the title until the contractor is loaded, and also when OnInitializedAsync
        // redirects without loading one.
        if (_contractor is null)
            return;

        // The paywall opens only when OnInitializedAsync finds the documents feature off. Closing
        // it writes false back through IsVisibleChanged.
        builder.OpenComponent<FeaturePaywallDialog>(2);
        builder.AddComponentParameter(3, "Title", Resource.ContactUsToUpgradeDocumentSharing);
        builder.AddComponentParameter(4, "Subtitle", Resource.DocumentSharingUpgradeRationale);
        builder.AddComponentParameter(5, "LearnMoreUrl", Links.CompanyDocumentsLearnMore);
        builder.AddComponentParameter(6, "IsVisible", _featureLockedDialogVisible);
        builder.AddComponentParameter(7, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _featureLockedDialogVisible = value));
        builder.CloseComponent();

        builder.OpenComponent<AddDocumentDialog>(8);
        builder.AddComponentParameter(9, "CreatingCompanyId", CompanyId);
        builder.AddComponentParameter(10, "ForProxyCompanyId", (long?)_contractor.ProxyCompany.Id);
        // RefreshDocuments takes no argument, so the added document itself is ignored and the
        // whole list is fetched again.
        builder.AddComponentParameter(11, "DocumentAdded", EventCallback.Factory.Create<CompanyDocumentDto>(this, RefreshDocuments));
        builder.AddComponentParameter(12, "IsVisible", _addDocumentDialogVisible);
        builder.AddComponentParameter(13, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _addDocumentDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "d-flex h100 flex-column pa-4 pa-lg-8 gap-8");

        builder.OpenComponent<PageHeader>(16);
        builder.AddComponentParameter(17, "Header", _contractor?.Name ?? "");
        builder.AddComponentParameter(18, "ShowSearchbar", true);
        builder.AddComponentParameter(19, "ShowDivider", false);
        builder.AddComponentParameter(20, "SearchText", _searchText);
        builder.AddComponentParameter(21, "SearchTextChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.AddAttribute(22, "HeaderBadge", (RenderFragment)(badge =>
        {
            if (_contractor is not null)
            {
                badge.OpenComponent<ApprovalStatusSelector>(23);
                badge.AddComponentParameter(24, "CompanyId", CompanyId);
                badge.AddComponentParameter(25, "Contractor", _contractor);
                badge.CloseComponent();
            }
        }));
        builder.AddAttribute(26, "HeaderActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<BrirobexButton>(27);
            actions.AddComponentParameter(28, "Type", ButtonType.Primary);
            actions.AddComponentParameter(29, "StartIcon", AddIcon);
            actions.AddComponentParameter(30, "Size", ButtonSize.Large);
            actions.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAddDocumentDialog));
            // Without the feature the button still shows but is disabled, and the empty state is
            // not drawn, so the add dialog cannot be opened.
            actions.AddComponentParameter(32, "Disabled", !HasDocumentsFeature);
            actions.AddComponentParameter(33, "Style", "width: 70%;");
            actions.AddAttribute(34, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(35, Resource.AddDocument);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        // The info banner appears when the proxy company has no CompanyId. The same nullable value
        // reaches the table as ForCompanyId.
        if (_contractor is not null && !_contractor.ProxyCompany.CompanyId.HasValue)
        {
            builder.OpenComponent<AlertBanner>(36);
            builder.AddComponentParameter(37, "Class", "mt-4");
            builder.AddComponentParameter(38, "Icon", InfoIcon);
            builder.AddComponentParameter(39, "Severity", MudBlazor.Severity.Info);
            builder.AddComponentParameter(40, "Title", Resource.ContractorNotAcceptedBannerTitle);
            builder.AddComponentParameter(41, "Subtitle", Resource.ContractorNotAcceptedBannerSubtitle);
            builder.CloseComponent();
        }

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "pb-6 h100");

        if (HasDocumentsFeature)
        {
            // Needs both conditions. While loading, the table is drawn with Loading set instead,
            // so an empty list does not flash the empty state before the first fetch ends.
            if (!_loadingDocs && !_documents.Any())
            {
                builder.OpenComponent<EmptyState>(44);
                builder.AddComponentParameter(45, "Icon", "icon-file-04");
                builder.AddComponentParameter(46, "Message", Resource.ContractorHasNoDocuments);
                builder.AddComponentParameter(47, "AddActionText", Resource.AddDocument);
                builder.AddComponentParameter(48, "OnAddClicked", EventCallback.Factory.Create(this, OpenAddDocumentDialog));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "table-container");

                builder.OpenComponent<DocumentTable>(51);
                builder.AddComponentParameter(52, "Documents", _documents);
                builder.AddComponentParameter(53, "CompanyId", CompanyId);
                builder.AddComponentParameter(54, "Loading", _loadingDocs);
                builder.AddComponentParameter(55, "ForCompanyId", _contractor?.ProxyCompany.CompanyId);
                builder.AddComponentParameter(56, "OnAddClicked", EventCallback.Factory.Create(this, OpenAddDocumentDialog));
                builder.AddComponentParameter(57, "Search", _searchText);
                builder.AddComponentParameter(58, "SearchChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
                builder.CloseComponent();

                builder.CloseElement();
            }
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var isAuthorized = await CheckIfUserIsAuthorized();

        if (!isAuthorized)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        _contractor = await CompanyContractorService.GetContractor(CompanyId, ContractorId);

        if (_contractor is null)
        {
            // Sends the user to the contractor list route that ContractorListPage serves.
            NavigationManager.NavigateTo($"/companies/{CompanyId}/contractors");
            return;
        }

        // Marks loading as done and opens the paywall without fetching any documents.
        if (!HasDocumentsFeature)
        {
            _loadingDocs = false;
            _featureLockedDialogVisible = true;
            return;
        }

        await RefreshDocuments();
    }

    /// <summary>
    /// Keeps only documents whose Document.DeletedUtc has no value, so five returned with two
    /// deleted leave three. A null result keeps the previous list. The null-forgiving operator
    /// relies on callers running only once _contractor is set.
    /// </summary>
    private async Task RefreshDocuments()
    {
        if (_contractor!.DocumentsFeatureEnabled)
        {
            // Set before the await so the table shows its loading state. ComponentBase re-renders
            // while the awaited task is pending, both during initialization and inside an event
            // callback.
            _loadingDocs = true;
            var docs = await CompanyContractorService.GetContractorDocs(CompanyId, ContractorId);

            if (docs is not null)
                _documents = docs
                .Where(d => !d.Document.DeletedUtc.HasValue)
                .ToList();
        }
        _loadingDocs = false;
    }

    /// <summary>
    /// The result is whatever IsAdminForCompany reports for the route's CompanyId.
    /// OnInitializedAsync sends the user home when it is false.
    /// </summary>
    private async Task<bool> CheckIfUserIsAuthorized()
    {
        var user = await UserService.GetLoggedInUserAsync(false);
        return user.IsAdminForCompany(CompanyId);
    }

    /// <summary>
    /// Only opens the dialog, which closes itself through IsVisibleChanged. The header button,
    /// empty state and table all call it.
    /// </summary>
    private void OpenAddDocumentDialog()
    {
        _addDocumentDialogVisible = true;
    }
}
