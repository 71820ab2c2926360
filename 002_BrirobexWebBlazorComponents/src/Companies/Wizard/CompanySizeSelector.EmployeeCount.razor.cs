/*
 * Prepares the company size choices. The current company's employee count, when set, becomes the
 * starting selection, and a fixed list of three options pairs each count value with a localized
 * label.
 */
using MudBlazor;
using Brirobex.WebShared.Auth.Services.Interfaces;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebShared.Dtos.Companies;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class CompanySizeSelector
{
    private List<CompanySizeDto>? _options;
    private EmployeeCountEnum? _EmployeeCount = null; 
    protected override async Task OnInitializedAsync()
    {
        if(CurrentCompany.EmployeeCount is {} count)
        {
            _EmployeeCount = count;
        }
        
        _options = [
            new() { Value = EmployeeCountEnum.ZeroToFourNine, Text = Resource.FiftyEmployeesOrLess },
            new() { Value = EmployeeCountEnum.FiftyToTwoFourNineNine, Text = Resource.TwoFiftyEmployeesOrLess },
            new() { Value = EmployeeCountEnum.MoreThanThreeFourNineNine, Text = Resource.MoreThanTwoFiftyEmployees }
        ];
    }
}
/// <summary>
/// Pairs an employee count value with the label shown for it in the size list.
/// </summary>
public class CompanySizeDto
{
    public EmployeeCountEnum? Value { get; set; }
    public string? Text { get; set; }
}
