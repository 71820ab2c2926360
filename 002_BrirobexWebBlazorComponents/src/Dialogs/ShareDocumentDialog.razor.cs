/*
 * A Blazor dialog, built as a hand-written render tree, that shares one company document with
 * other companies. A parent must call OpenFor first. OpenFor shows the dialog, stores the document
 * and asks the documents service whether the company in CompanyId has premium documents. Premium
 * users pick a single company from a search list fed by SearchFunc; other users tick companies in
 * a checklist loaded once per open. Share sends the ids of both kinds of selection to the service
 * and, on success, raises OnShared and clears the selection. CantShareDocument decides from the
 * same fields whether the Share button is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos.Companies;
using Portable.Dtos.CompanyDocuments;
using Severity = MudBlazor.Severity;
namespace Brirobex.WebBlazor.Components.Dialogs
{
public class ShareDocumentDialog : ComponentBase
{
/// <summary>
/// Passed to CompanyService.SearchCompanies with every search query typed into the premium search
/// list.
/// </summary>
private const int MaxItems = 30;
private bool _isVisible;
private CompanyNameDto _selectedCompany;
private string _searchText;
private CompanyDocumentDto _companyDocument;
/// <summary>
/// True while a share request is in flight; it disables Cancel and Share and is passed to the
/// dialog's Loading parameter.
/// </summary>
private bool _loading;
/// <summary>
/// Set when OpenFor receives a preselected company, so the search list cannot be changed away from
/// it.
/// </summary>
private bool _readonly;
private bool _companyDocsPremium;
/// <summary>
/// True while OpenFor awaits its service calls; it is shown as the checklist's loading state.
/// </summary>
private bool _initializing;
[Parameter]
public EventCallback<(CompanyDocumentDto, List<CompanyNameDto>)> OnShared { get; set; }
[Parameter]
public long CompanyId { get; set; }
[Parameter]
public List<SelectableCompany> SelectedCompanies
{
get => _selectedCompanies;
// The checklist's two-way binding writes here, so a re-render is queued to re-evaluate the Share
// button's Disabled value; the returned task is not awaited.
set
{
_selectedCompanies = value;
InvokeAsync(StateHasChanged);
}
}
[Inject] private ISnackbar Snackbar { get; set; }
[Inject] private ICompanyDocumentsService CompanyDocumentsService { get; set; }

[Inject] private ICompanyService CompanyService { get; set; }
private List<SelectableCompany> _selectedCompanies = new();
private List<SelectableCompany> _availableCompanies = new();

/// <summary>
/// Sequence numbers are fixed literals that Blazor uses to diff renders, so they must stay unique
/// and unchanged when markup moves or is added.
/// </summary>
protected override void BuildRenderTree(RenderTreeBuilder builder)
{
builder.OpenComponent<EmptyBaseDialog>(0);
builder.AddComponentParameter(1, "Loading", _loading);
builder.AddComponentParameter(2, "IsVisible", _isVisible);
// Keeps _isVisible in step when the dialog closes itself, so the next render does not reopen it.
builder.AddComponentParameter(3, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isVisible = value));
builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
{
content.OpenElement(5, "div");
content.AddAttribute(6, "class", "d-flex flex-column gap-1 pa-8");
content.AddAttribute(7, "style", "max-width: 700px;");

content.OpenComponent<MudText>(8);
content.AddComponentParameter(9, "Typo", Typo.h6);
content.AddComponentParameter(10, "Class", "font-bold");
content.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, WebBlazor.Components.Resources.Resource.ShareDocument)));
content.CloseComponent();

content.OpenComponent<MudText>(13);
content.AddComponentParameter(14, "Typo", Typo.subtitle2);
content.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, WebBlazor.Components.Resources.Resource.ShareDocumentToOtherCompanies)));
content.CloseComponent();

// Non-premium users see an explanation whose resource format string gets the billing settings
// route and is rendered as raw markup through MarkupString.
if (!_companyDocsPremium)
{
content.OpenComponent<BrirobexText>(17);
content.AddComponentParameter(18, "Class", "not-premium-explanation");
content.AddComponentParameter(19, "Size", WebShared.Enums.FontSize.Small);
content.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, new MarkupString(string.Format(WebBlazor.Components.Resources.Resource.NotCompanyDocsPremiumCantSeeAllCompaniesFormatMarkup, "settings?InternalTabRoute=Billing")))));
content.CloseComponent();
}

content.OpenElement(22, "div");
content.AddAttribute(23, "class", "d-flex justify-space-between pt-4 gap-8");

content.OpenElement(24, "div");
content.AddAttribute(25, "class", "d-flex flex-column justify-space-between");
content.AddAttribute(26, "style", "flex: 2;");

// The premium flag chooses the picker: a free search over companies with one selected value, or a
// checklist limited to _availableCompanies.
if (_companyDocsPremium)
{
content.OpenComponent<SearchableList<CompanyNameDto>>(27);
content.AddComponentParameter(28, "ToStringFunc", new System.Func<CompanyNameDto, string>(c => c.Name));
content.AddComponentParameter(29, "SearchFunc", new System.Func<string, Task<IEnumerable<CompanyNameDto>>>(SearchFunc));
content.AddComponentParameter(30, "SearchFieldLabel", WebBlazor.Components.Resources.Resource.CompanyName);
content.AddComponentParameter(31, "Class", "flex-grow-1");
content.AddComponentParameter(32, "Style", "max-height: 220px;");
content.AddComponentParameter(33, "Readonly", _readonly);
content.AddComponentParameter(34, "SearchText", _searchText);
content.AddComponentParameter(35, "SearchTextChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
content.AddComponentParameter(36, "Value", _selectedCompany);
content.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<CompanyNameDto>(this, value => _selectedCompany = value));
content.CloseComponent();
}
else
{
content.OpenComponent<CompanyChecklist>(38);
content.AddComponentParameter(39, "Companies", _availableCompanies);
content.AddComponentParameter(40, "Style", "max-height: 300px; overflow: auto;");
content.AddComponentParameter(41, "SelectedCompanies", SelectedCompanies);
content.AddComponentParameter(42, "SelectedCompaniesChanged", EventCallback.Factory.Create<List<SelectableCompany>>(this, value => SelectedCompanies = value));
content.AddComponentParameter(43, "Loading", _initializing);
content.AddComponentParameter(44, "LoadingChanged", EventCallback.Factory.Create<bool>(this, value => _initializing = value));
content.CloseComponent();
}

content.OpenElement(45, "div");
content.AddAttribute(46, "class", "d-flex gap-4");

content.OpenComponent<BrirobexButton>(47);
content.AddComponentParameter(48, "Type", Enums.ButtonType.Secondary);
content.AddComponentParameter(49, "FullWidth", true);
content.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
content.AddComponentParameter(51, "Disabled", _loading);
content.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, WebBlazor.Components.Resources.Resource.Cancel)));
content.CloseComponent();

content.OpenComponent<BrirobexButton>(54);
content.AddComponentParameter(55, "FullWidth", true);
content.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Share));
// Evaluated on every render, which is why selection changes must trigger StateHasChanged.
content.AddComponentParameter(57, "Disabled", CantShareDocument());
content.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddContent(59, WebBlazor.Components.Resources.Resource.Share)));
content.CloseComponent();

content.CloseElement();
content.CloseElement();

content.OpenElement(60, "div");
content.AddAttribute(61, "class", "d-flex flex-column gap-4 pa-6 mb-10");
content.AddAttribute(62, "style", "flex: 1;background-color: var(--web-gray-100);border-radius: 4px;");

content.OpenComponent<MudText>(63);
content.AddComponentParameter(64, "Typo", Typo.body2);
content.AddComponentParameter(65, "Class", "font-semi-bold");
content.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, WebBlazor.Components.Resources.Resource.HowDoesSharingWork)));
content.CloseComponent();

content.OpenComponent<MudText>(68);
content.AddComponentParameter(69, "Typo", Typo.body2);
content.AddComponentParameter(70, "Class", "font-book");
content.AddAttribute(71, "ChildContent", (RenderFragment)(text => text.AddContent(72, WebBlazor.Components.Resources.Resource.OnceDocumentShared)));
content.CloseComponent();

content.OpenComponent<MudText>(73);
content.AddComponentParameter(74, "Typo", Typo.body2);
content.AddComponentParameter(75, "Class", "font-book");
content.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, WebBlazor.Components.Resources.Resource.ToUpdateShareANewVersion)));
content.CloseComponent();

content.OpenComponent<MudText>(78);
content.AddComponentParameter(79, "Typo", Typo.body2);
content.AddComponentParameter(80, "Class", "font-book");
content.AddAttribute(81, "ChildContent", (RenderFragment)(text => text.AddContent(82, WebBlazor.Components.Resources.Resource.IfYouArchiveDocument)));
content.CloseComponent();

content.CloseElement();
content.CloseElement();
content.CloseElement();
}));
builder.CloseComponent();
}

/// <summary>
/// Resets all per-open state before loading, so values left from an earlier document do not carry
/// over. With a selectedCompany, the search text is prefilled with its name and the list becomes
/// read-only, leaving the user only to confirm.
/// </summary>
public async Task OpenFor(CompanyDocumentDto companyDocument, CompanyNameDto selectedCompany = null)
{
_initializing = true;
_isVisible = true;
_companyDocument = companyDocument;
_readonly = false;
_selectedCompany = null;
_searchText = string.Empty;
if (selectedCompany != null)
{
_selectedCompany = selectedCompany;
_searchText = selectedCompany.Name;
_readonly = true;
}
// Queried on every open rather than cached, so the branch follows the current CompanyId.
_companyDocsPremium = await CompanyDocumentsService.IsCompanyDocumentsPremium(CompanyId);

if (!_companyDocsPremium)
{
var companies = await CompanyDocumentsService.GetAvailableCompaniesToShareTo(CompanyId);

// Leaves out companies the document is already shared with and the company that created it. For
// example, with creator id 5, already shared to 7 and available companies 5, 7 and 9, only 9
// remains.
_availableCompanies = companies
.Where(c => _companyDocument.SharedToCompanies.All(sc => sc.Id != c.Id) && c.Id != _companyDocument.CreatedByCompany.Id)
.Select(c => new SelectableCompany{Company = c}).ToList();
}
_initializing = false;
await InvokeAsync(StateHasChanged);
}

/// <summary>
/// Applies the same exclusion as OpenFor to each search result, so already-shared companies and the
/// creator never appear in the premium list.
/// </summary>
private async Task<IEnumerable<CompanyNameDto>> SearchFunc(string searchText)
{
var result = await CompanyService.SearchCompanies(searchText, MaxItems, true);
return result.CompanySearchResultDtos.Where(c => _companyDocument.SharedToCompanies.All(sc => sc.Id != c.Id) && c.Id != _companyDocument.CreatedByCompany.Id);
}

/// <summary>
/// Merges the ticked checklist companies with the single searched company into one id list for one
/// service call. If the service reports failure, the dialog stays open with the selection kept, and
/// only _loading is cleared.
/// </summary>
private async Task Share()
{
_loading = true;
var selectedCompanies = _selectedCompanies.Select(c => c.Company).ToList();
if (_selectedCompany != null)
{
selectedCompanies.Add(_selectedCompany);
}

var success = await CompanyDocumentsService.ShareCompanyDocumentToCompanies(_companyDocument.Id, selectedCompanies.Select(c => c.Id).ToList());
if (success)
{
Snackbar.Add(WebBlazor.Components.Resources.Resource.Shared, Severity.Success);
// Listeners receive the document and the exact company list that was sent, before the local
// selection is cleared.
await OnShared.InvokeAsync((_companyDocument, selectedCompanies));
_searchText = string.Empty;
_selectedCompany = null;
_selectedCompanies = new List<SelectableCompany>();
await InvokeAsync(StateHasChanged);
// The hide takes effect on the render that follows the handler's completion, which EventCallback
// triggers automatically.
_isVisible = false;
}
_loading = false;
}

/// <summary>
/// Clears only the search input and its selected company; _selectedCompanies is left as it is.
/// </summary>
private void Cancel()
{
_searchText = string.Empty;
_selectedCompany = null;
InvokeAsync(StateHasChanged);
_isVisible = false;
}

/// <summary>
/// The rules, in order: disabled while sharing; in non-premium mode at least one company must be
/// ticked; in premium mode a company must be picked from the search list.
/// </summary>
private bool CantShareDocument()
{
if (_loading) return true;
if (!_companyDocsPremium) return !SelectedCompanies.Any();
return _selectedCompany == null;
}
}
}
