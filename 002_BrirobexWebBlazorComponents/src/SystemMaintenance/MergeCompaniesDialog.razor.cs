/*
 * Dialog for absorbing other companies into one target company. A parent calls OpenFor with the
 * target, which sets _mergeIntoCompany and so makes the dialog visible, because IsVisible is
 * _mergeIntoCompany != null. OpenFor also caches an id-and-name list of companies from
 * GetCompanies. The search box filters that cache in memory, and picked companies collect in
 * _selectedCompanies as removable chips. Merge sends the target id and the selected ids to
 * MergeCompanies. On success, CompanyMerged fires once per absorbed company and
 * UpdateVisibility(false) clears the state, which hides the dialog; on failure the returned
 * message is shown in red.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Companies;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.Enums;
namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class MergeCompaniesDialog : ComponentBase
{
    private List<CompanyDetailsForSystemDto> _availableCompanies = new();
    /// <summary>
    /// A set, so picking a company that is already selected, by the DTO's equality, does not list
    /// it twice.
    /// </summary>
    private ISet<CompanyDetailsForSystemDto> _selectedCompanies = new HashSet<CompanyDetailsForSystemDto>();
    private CompanyDetailsForSystemDto? _mergeIntoCompany;
    private string _errorText;
    private bool _loading;
    
    /// <summary>
    /// Upper bound on how many matches SearchFunc returns for one query.
    /// </summary>
    private const int MaxSearchResults = 10;
    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] ISystemMaintenanceService SystemService { get; set; } = default!;
    
    [Parameter]
    public EventCallback<CompanyDetailsForSystemDto> CompanyMerged { get; set; }

    public async Task OpenFor(CompanyDetailsForSystemDto company)
    {
        _loading = true;
        // Set before the fetch, so SearchFunc and the heading have a target as soon as the dialog
        // renders.
        _mergeIntoCompany = company;
        
        // Only the Items of the returned result are used, reduced to Id and Name.
        var companiesPaginated = await SystemService.GetCompanies(0, null, null, false, false, false, false, CompaniesSortColumn.Id, false);
        _availableCompanies = companiesPaginated.Items.Select(c => new CompanyDetailsForSystemDto
        {
            Id = c.Id,
            Name = c.Name
        }).ToList();
        _loading = false;
        // OpenFor is called from outside this component's own event handling, so Blazor would not
        // re-render it by itself. InvokeAsync runs StateHasChanged on the renderer's dispatcher.
        await InvokeAsync(StateHasChanged);
    }
    
    /// <summary>
    /// BaseDialog reports visibility changes here, and MergeCompanies calls it after success.
    /// Passing true does nothing. Passing false nulls the target, which hides the dialog, and
    /// clears the selection and error; the cached company list is kept until the next OpenFor.
    /// </summary>
    public void UpdateVisibility(bool isVisible)
    {
        if (!isVisible)
        {
            _mergeIntoCompany = null;
            _selectedCompanies.Clear();
            _errorText = "";
        }
    }

    private Task<IEnumerable<CompanyDetailsForSystemDto>> SearchFunc(string searchText)
    {
        // Blank or whitespace input yields no suggestions instead of the whole list.
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return Task.FromResult<IEnumerable<CompanyDetailsForSystemDto>>(new List<CompanyDetailsForSystemDto>());
        }

        // The parse result is ignored; when the text is not a whole number, searchId stays 0.
        long.TryParse(searchText, out long searchId);
        string searchTextUpper = searchText.ToUpperInvariant();
        
        // The match is case-insensitive through upper-casing, so "42" finds Id 42 and any name
        // containing "42". The target company is excluded. Where and Take are deferred, so
        // filtering runs when SearchableList enumerates the result, and _mergeIntoCompany must
        // still be set then.
        return Task.FromResult(_availableCompanies
            .Where(c => 
                (c.Name.ToUpperInvariant().Contains(searchTextUpper) || searchId == c.Id) 
                && c.Id != _mergeIntoCompany.Id)
            .Take(MaxSearchResults));
    }

    private void SelectCompany(CompanyDetailsForSystemDto company)
    { 
        _selectedCompanies.Add(company);
    }

    private string DisplayString(CompanyDetailsForSystemDto company)
    {
        // Returns "Name (Id)", e.g. "Acme (17)", or the literal "NULL" when no company is given.
        return company != null ? $"{company.Name} ({company.Id})" : "NULL";
    }

    private async Task MergeCompanies()
    {
        MergeCompaniesResultDto result =
            await SystemService.MergeCompanies(_mergeIntoCompany.Id, _selectedCompanies.Select(c => c.Id).ToList());
        if (result.IsSuccess)
        {
            Snackbar.Add("Companies successfully merged", Severity.Success);
            // Each callback is awaited in turn, in the set's enumeration order, before the
            // selection is cleared.
            foreach (CompanyDetailsForSystemDto company in _selectedCompanies)
            {
                await CompanyMerged.InvokeAsync(company);
            }
            UpdateVisibility(false);
        }
        else
        {
            // The dialog stays open with the selection intact so the user can retry.
            _errorText = result.ErrorMessage;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddAttribute(1, "IsVisible", _mergeIntoCompany != null);
        builder.AddAttribute(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, UpdateVisibility));
        // The ?. lets the closed dialog render with a heading that ends after "into ".
        builder.AddAttribute(3, "Heading", "Merge companies into " + _mergeIntoCompany?.Name);
        builder.AddAttribute(4, "Loading", _loading);
        builder.AddAttribute(5, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "px-6 d-flex flex-column");
            body.AddAttribute(8, "style", "height: 70vh; width: 700px;");

            body.OpenComponent<SearchableList<CompanyDetailsForSystemDto>>(9);
            body.AddAttribute(10, "ToStringFunc", new Func<CompanyDetailsForSystemDto, string>(DisplayString));
            body.AddAttribute(11, "SearchFunc", new Func<string, Task<IEnumerable<CompanyDetailsForSystemDto>>>(SearchFunc));
            body.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<CompanyDetailsForSystemDto>(this, SelectCompany));
            body.AddAttribute(13, "SearchFieldLabel", "Company name (or id)");
            body.AddAttribute(14, "Class", "flex-grow-1");
            body.AddAttribute(15, "Disabled", _loading);
            body.CloseComponent();

            body.OpenComponent<MudText>(16);
            body.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, "Companies to absorb:")));
            body.CloseComponent();

            body.OpenElement(19, "div");
            // Each chip's OnClose lambda captures its own company, so closing a chip removes that
            // entry from the set.
            foreach (CompanyDetailsForSystemDto company in _selectedCompanies)
            {
                body.OpenComponent<MudChip<string>>(20);
                body.AddAttribute(21, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, () => { _selectedCompanies.Remove(company); }));
                body.AddAttribute(22, "ChildContent", (RenderFragment)(chip => chip.AddContent(23, DisplayString(company))));
                body.CloseComponent();
            }
            body.CloseElement();

            body.OpenComponent<MudText>(24);
            body.AddAttribute(25, "Color", Color.Error);
            body.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, _errorText)));
            body.CloseComponent();

            body.OpenComponent<BrirobexButton>(28);
            body.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MergeCompanies));
            // Merge stays disabled while loading or while no company is selected.
            body.AddAttribute(30, "Disabled", _loading || !_selectedCompanies.Any());
            body.AddAttribute(31, "Class", "my-5");
            body.AddAttribute(32, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(33, "\r\n            Merge\r\n        ")));
            body.CloseComponent();

            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
