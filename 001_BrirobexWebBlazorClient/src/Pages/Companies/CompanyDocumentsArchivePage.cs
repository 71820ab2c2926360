/*
 * Lists the archived documents of the logged-in user's active company; the route carries no
 * company id. On first initialisation, only a company admin with an active company is let through,
 * and everyone else is sent home. The page then merges the documents shared with that company and
 * the documents it owns. It keeps those that carry a deletion timestamp and hands them to a
 * document table flagged as an archive view. One search string is bound both to the page header's
 * search bar and to the table.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Constants;
using Portable.Dtos.CompanyDocuments;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/documents/archive")]
[Layout(typeof(MainLayout))]
public class CompanyDocumentsArchivePage : ComponentBase
{
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ICompanyDocumentsService DocumentsService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    
    private long _companyId;
    private List<CompanyDocumentDto> Documents { get; set; } = new();
    private string _searchText;
    private bool _loading = true;

    protected override async Task OnInitializedAsync()
    {
        var user = await UserService.GetLoggedInUserAsync(false);

        // The company id comes from the user rather than the route, so a user with no active
        // company can't be served and is redirected before .Value is read.
        if (user == null || !user.IsCompanyAdmin || !user.ActiveCompanyId.HasValue)
        {
            NavigationManager.NavigateToHome();
            return;
        }

        _companyId = user.ActiveCompanyId.Value;

        await LoadDocuments();
    }
    
    private async Task LoadDocuments()
    {
        _loading = true;

        // The two fetches run one after the other, and shared documents come first in the merged
        // list. No de-duplication is done, so a document returned by both calls appears twice.
        var sharedDocuments = await DocumentsService.GetDocumentsSharedWithCompany(_companyId);
        var companyDocuments = await DocumentsService.GetCompanyDocuments(_companyId);

        var allDocs = sharedDocuments.ToList();
        allDocs.AddRange(companyDocuments);

        // Only documents whose DeletedUtc is set are kept. The documents page applies the opposite
        // test, so a document from these two calls shows on one of the two pages, never both.
        Documents = allDocs.Where(d => d.Document.DeletedUtc != null).ToList();
        
        _loading = false;
    }
    
    private async Task GoBack()
    {
        // Delegates to JavaScriptMethods.GoBack with the injected JS runtime; it is wired to the
        // header's back button as an EventCallback.
        await JavaScriptMethods.GoBack(JsRuntime);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-8 pa-4 pa-lg-8");

        builder.OpenComponent<PageHeader>(2);
        builder.AddComponentParameter(3, "Header", Resource.DocumentsArchive);
        builder.AddComponentParameter(4, "ShowDivider", false);
        builder.AddComponentParameter(5, "BackButtonClicked", EventCallback.Factory.Create(this, GoBack));
        builder.AddComponentParameter(6, "ShowSearchbar", true);
        builder.AddComponentParameter(7, "SearchText", _searchText);
        // This callback and the table's SearchChanged both write the same field. An EventCallback
        // bound to this page re-renders it afterwards, so the header and the table then both
        // receive the new text.
        builder.AddComponentParameter(8, "SearchTextChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.CloseComponent();

        builder.OpenComponent<DocumentTable>(10);
        builder.AddComponentParameter(11, "Documents", Documents);
        builder.AddComponentParameter(12, "CompanyId", _companyId);
        builder.AddComponentParameter(13, "ForCompanyId", (long?)_companyId);
        builder.AddComponentParameter(14, "ShowSharedToColumn", true);
        builder.AddComponentParameter(15, "ShowOwnedColumn", true);
        builder.AddComponentParameter(16, "ShowTypeColumn", true);
        // IsArchivedView is passed as true together with the same column flags the documents page
        // uses.
        builder.AddComponentParameter(17, "IsArchivedView", true);
        builder.AddComponentParameter(18, "Loading", _loading);
        builder.AddComponentParameter(19, "Search", _searchText);
        builder.AddComponentParameter(20, "SearchChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
