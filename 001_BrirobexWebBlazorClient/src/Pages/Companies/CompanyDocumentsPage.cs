/*
 * Shows the active company's current documents and lets a company admin add new ones or open the
 * archive. On first initialisation, the logged-in user must be a company admin whose active
 * company equals the route's CompanyId, or the page navigates home. Documents shared with the
 * company and documents it owns are merged, and only those without a deletion timestamp are kept.
 * An add-document dialog stays in the tree and is shown or hidden through
 * _addDocumentDialogVisible, which both the header button and the table's add action set. A
 * document the dialog reports goes to the top of the list without a refetch. The search text is
 * shared between the header and the table.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Constants;
using Portable.Dtos.CompanyDocuments;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;
using MudBlazor;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/{CompanyId:long}/documents")]
[Route("/companies/{CompanyId:long}/documents/{TabRoute}")]
public class CompanyDocumentsPage : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private ICompanyDocumentsService DocumentsService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public string TabRoute { get; set; }
    
    private List<CompanyDocumentDto> _documents = new();
    private bool _addDocumentDialogVisible;
    private bool _loading = true;
    private string _searchText;

    protected override async Task OnInitializedAsync()
    {
        var loggedInUser = await UserService.GetLoggedInUserAsync(false);
        
        // The property pattern fails for a null user as well as for a non-admin, so one test
        // covers both before ActiveCompanyId is read.
        if (loggedInUser is not { IsCompanyAdmin: true } || loggedInUser.ActiveCompanyId != CompanyId)
        {
            NavManager.NavigateToHome();
            return;
        }

        await LoadDocuments();
    }
    
    private async Task LoadDocuments()
    {
        var sharedDocuments = await DocumentsService.GetDocumentsSharedWithCompany(CompanyId);
        var companyDocuments = await DocumentsService.GetCompanyDocuments(CompanyId);

        var allDocs = sharedDocuments.ToList();
        allDocs.AddRange(companyDocuments);

        // This is the inverse of the archive page's filter: any document with DeletedUtc set is
        // left out here. _loading is never set back to true, so it only covers this first load.
        _documents = allDocs.Where(d => d.Document.DeletedUtc == null).ToList();
        
        _loading = false;
    }

    private void DocumentAdded(CompanyDocumentDto document)
    {
        // Index 0 puts the new document at the top without refetching. The list handed to the
        // table is this same instance, mutated in place.
        _documents.Insert(0, document);
        
        // The call is not awaited; InvokeAsync queues the re-render on the renderer's dispatcher.
        InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Documents);
        builder.CloseComponent();

        // The dialog is always rendered. IsVisible and IsVisibleChanged keep
        // _addDocumentDialogVisible in step when the dialog closes itself.
        builder.OpenComponent<AddDocumentDialog>(3);
        builder.AddComponentParameter(4, "CreatingCompanyId", CompanyId);
        builder.AddComponentParameter(5, "DocumentAdded", EventCallback.Factory.Create<CompanyDocumentDto>(this, DocumentAdded));
        builder.AddComponentParameter(6, "IsVisible", _addDocumentDialogVisible);
        builder.AddComponentParameter(7, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _addDocumentDialogVisible = value));
        builder.CloseComponent();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex flex-column pa-4 pa-lg-8 gap-8");

        builder.OpenComponent<PageHeader>(11);
        builder.AddComponentParameter(12, "Header", Resource.Documents);
        builder.AddComponentParameter(13, "ShowSearchbar", true);
        builder.AddComponentParameter(14, "ShowDivider", false);
        builder.AddComponentParameter(15, "SearchText", _searchText);
        builder.AddComponentParameter(16, "SearchTextChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.AddAttribute(17, "HeaderActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<BrirobexButton>(18);
            actions.AddComponentParameter(19, "Type", ButtonType.SecondaryStroked);
            actions.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // The relative path is resolved against the app's base URI and matches the archive
                // page's route. forceLoad: false keeps navigation client-side, and replace: false
                // adds a new history entry.
                NavManager.NavigateTo("companies/documents/archive", forceLoad: false, replace: false);
            }));
            actions.AddComponentParameter(21, "ButtonStyle", "font-weight: 600;");
            actions.AddAttribute(22, "ChildContent", (RenderFragment)(content => content.AddContent(23, Resource.ViewArchive)));
            actions.CloseComponent();

            actions.OpenComponent<BrirobexButton>(25);
            actions.AddComponentParameter(26, "StartIcon", "icon-file-plus-02");
            actions.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _addDocumentDialogVisible = true));
            actions.AddComponentParameter(28, "Style", "width: 64%;");
            actions.AddAttribute(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, Resource.AddDocument)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DocumentTable>(32);
        builder.AddComponentParameter(33, "Documents", _documents);
        builder.AddComponentParameter(34, "CompanyId", CompanyId);
        builder.AddComponentParameter(35, "Loading", _loading);
        builder.AddComponentParameter(36, "ForCompanyId", (long?)CompanyId);
        builder.AddComponentParameter(37, "ShowSharedToColumn", true);
        builder.AddComponentParameter(38, "ShowOwnedColumn", true);
        builder.AddComponentParameter(39, "ShowTypeColumn", true);
        // This opens the same dialog as the header's add button, by setting the same flag.
        builder.AddComponentParameter(40, "OnAddClicked", EventCallback.Factory.Create(this, () => _addDocumentDialogVisible = true));
        builder.AddComponentParameter(41, "Search", _searchText);
        builder.AddComponentParameter(42, "SearchChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
