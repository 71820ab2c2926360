/*
 * Loads, for the logged-in user's active company, the monitoring companies and their opt page
 * content, then tracks approve and reject choices against a snapshot taken at load time. Setup
 * must run first. It fills Companies and InitialCompanies and stores the sharing company id that
 * UpdateApproval and ApproveAll need before they call the monitor service. The Get methods and
 * AnyCompaniesApprovedChanged read the two lists to report current, initial and changed approvals.
 */
using Brirobex.WebBlazor.Components.ComponentInterfaces;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor.OsiDetails;

namespace Brirobex.WebBlazor.Client.Services;

public class BiosecurityOptSetup : IBiosecurityOptSetup
{
    private IMonitorService _service;
    private IUserService _userService;
    
    /// <summary>
    /// Null until Setup finds an active company; while it is null, UpdateApproval and ApproveAll do
    /// nothing.
    /// </summary>
    private long? _sharingCompanyId;
    
    public BiosecurityOptSetup(IMonitorService monitorService, IUserService userService)
    {
        _service = monitorService;
        _userService = userService;
        
        Companies = new List<MonitoringCompanyOptModel>();
        InitialCompanies = new List<MonitoringCompanyOptModel>();
    }

    public List<MonitoringCompanyOptModel> Companies { get; private set; }
    public List<MonitoringCompanyOptModel> InitialCompanies { get; private set; }
    
    public async Task Setup(ISetupBiosecurityOptPage setupBiosecurityOptPage)
    {
        var user = await _userService.GetLoggedInUserAsync();
        _sharingCompanyId = user.ActiveCompanyId;

        // With no active company the method returns before any fetch, leaving both lists as they
        // were.
        if (!_sharingCompanyId.HasValue)
        {
            return;
        }
        
        if (!user.IsCompanyAdmin)
        {
            await setupBiosecurityOptPage.NotCompanyAdmin(user);
            return;
        }
        
        var getMonitoringCompaniesResponse = await _service.GetMonitoringCompanies(_sharingCompanyId.Value);

        var monitoringCompanyDtos = getMonitoringCompaniesResponse?.Content?.MonitoringCompanies;
        
        // When the response, its content or the list is null or empty, Companies and
        // InitialCompanies are left unchanged.
        if (monitoringCompanyDtos != null && monitoringCompanyDtos.Count > 0)
        {
            var monitoringCompanies = getMonitoringCompaniesResponse.Content!.MonitoringCompanies
                .Select(dto => new MonitoringCompanyOptModel { Dto = dto }).ToList();
            
            // Page content is fetched one company at a time, each call awaited in turn; entries
            // without a Dto are skipped.
            foreach (var company in monitoringCompanies.Where(company => company?.Dto != null))
            {
                company.PageContentDto = await GetPageContent(company!.Dto!.CompanyId);
            }
            
            Companies = monitoringCompanies;
            // InitialCompanies holds Copy() of each loaded entry and is the baseline for
            // GetInitiallyApproved and AnyCompaniesApprovedChanged.
            InitialCompanies = Companies.Select(c => c.Copy()!).ToList();
        }
    }

    public async Task UpdateApproval(long monitoringCompanyId, bool approved)
    {
        // find the MonitoringCompanyOptModel for this company
        var changedCompany = Companies.FirstOrDefault(c => c.Dto.CompanyId == monitoringCompanyId);
        
        if (changedCompany != null && _sharingCompanyId.HasValue)
        {
            // The local flag is set before the approve or reject call is awaited; an id not found
            // in Companies changes nothing.
            changedCompany.Dto.Approved = approved;

            if (approved)
            {
                await _service.Approve(_sharingCompanyId.Value, changedCompany.Dto.CompanyId);
            }
            else
            {
                await _service.Reject(_sharingCompanyId.Value, changedCompany.Dto.CompanyId);
            }
        }
    }

    public async Task ApproveAll()
    {
        if (!_sharingCompanyId.HasValue)
        {
            return;
        }
        
        // Only companies not yet approved are sent, with one awaited Approve call each.
        foreach (var company in Companies.Where(c => !c.IsApproved))
        {
            company.Dto.Approved = true;
            await _service.Approve(_sharingCompanyId.Value, company.Dto.CompanyId);
        }
    }

    public List<long> GetApproved() =>
        Companies.Where(c => c.IsApproved)
            .Select(c => c.Dto.CompanyId)
            .ToList();

    public List<long> GetInitiallyApproved() =>
        InitialCompanies.Where(c => c.IsApproved)
            .Select(c => c.Dto.CompanyId)
            .ToList();

    public List<long> GetUnapproved() =>
        Companies.Where(c => !c.IsApproved)
            .Select(c => c.Dto.CompanyId)
            .ToList();

    /// <summary>
    /// True when some company has a matching id in InitialCompanies with a different approval. For
    /// example, if A is approved and B is not at load, then B is approved, this gives true.
    /// Companies absent from the baseline never count.
    /// </summary>
    public bool AnyCompaniesApprovedChanged() =>
        Companies.Any(c => InitialCompanies.Any(ic => c.Dto.CompanyId == ic.Dto.CompanyId && c.IsApproved != ic.IsApproved));

    private async Task<BiosecurityOptPageHtmlDto> GetPageContent(long osiCompanyId)
    {
        var response = await _service.GetBiosecurityOptPageHtml(osiCompanyId);
        // A null response or content yields an empty DTO, so PageContentDto is not set to null
        // here.
        return response?.Content ?? new BiosecurityOptPageHtmlDto();
    }
}
