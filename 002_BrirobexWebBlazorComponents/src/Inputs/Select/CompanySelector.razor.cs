using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Companies;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public partial class CompanySelector
{
    [Parameter] public bool Loading { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public string SelectorStyle { get; set; }

    private List<SelectableCompany> _companies = new();
    [Parameter]
    public List<SelectableCompany> Companies
    {
        get => _companies;
        set
        {
            // Skips replacing the list when the items are unchanged, keeping the same instance
            // bound to the select. A null value is treated as an empty list.
            value ??= new();
            if (value.SequenceEqual(_companies))
                return;
            _companies = value;
        }
    }

    private SelectableCompany _selectedCompany;
    [Parameter]
    public SelectableCompany SelectedCompany
    {
        get => _selectedCompany;
        set
        {
            // Reference comparison; the change callback fires only for a different instance, which
            // avoids echoing the value back on two-way binding.
            if (value == _selectedCompany)
                return;
            _selectedCompany = value;
            SelectedCompanyChanged.InvokeAsync(_selectedCompany);
        }
    }
    [Parameter] public EventCallback<SelectableCompany> SelectedCompanyChanged { get; set; }
}
