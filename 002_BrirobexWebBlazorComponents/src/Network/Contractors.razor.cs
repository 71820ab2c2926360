/*
 * Backs a Blazor page that lists a company's contractors. On initialization it checks that the
 * logged-in user is an admin for CompanyId, then loads the current contractors, sorts them newest
 * first and clears the loading flag. A failed access check or a null result sends the user home
 * instead. Contractors added later go to the front, which keeps the newest-first order.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos.Contractors;
using Portable.Dtos.Extensions;

namespace Brirobex.WebBlazor.Components.Network;

public partial class Contractors
{
    /// <summary>
    /// Starts true and is cleared only after a successful load, so both early exits leave it set.
    /// </summary>
    private bool _loading = true;
    private List<ContractorDto> _contractors = new();
    private string _searchText;
    private bool _addContractorVisible;
    
    [Parameter]
    public long CompanyId { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private ICompanyContractorService CompanyContractorService { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;
    
    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var hasAccess = await CheckIfUserIsAuthorized();
        if (!hasAccess)
        {
            NavManager.NavigateToHome();
            return;
        }

        var contractorsResult = await CompanyContractorService.GetCurrentContractors(CompanyId);
        if (contractorsResult is null)
        {
            NavManager.NavigateToHome();
            return;
        }

        _contractors = contractorsResult
            .OrderByDescending(c => c.CreatedUtc)
            .ToList();
        
        _loading = false;
    }
    
    
    private void OnContractorAdded(ContractorDto contractor)
    {
        // Prepending puts the new contractor first, so the list stays newest first without being
        // sorted again.
        _contractors = _contractors.Prepend(contractor).ToList();
    }

    private async Task<bool> CheckIfUserIsAuthorized()
    {
        var loggedInUser = await UserService.GetLoggedInUserAsync(false);
        return loggedInUser.IsAdminForCompany(CompanyId);
    }
}
