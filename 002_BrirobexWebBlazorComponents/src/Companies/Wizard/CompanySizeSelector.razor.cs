/*
 * Exposes CompanySize as a two-way bindable parameter whose setter raises CompanySizeChanged
 * itself.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class CompanySizeSelector
{
    private CompanySize _companySize;

    [Parameter]
    public CompanySize CompanySize
    {
        get => _companySize;
        set
        {
            // Equal values return early, so the parent passing the same value again does not fire
            // the event.
            if (value == _companySize)
                return;
            
            _companySize = value;
            
            CompanySizeChanged.InvokeAsync(value);
        }
    }
    [Parameter]
    public EventCallback<CompanySize> CompanySizeChanged { get; set; }
}
