/*
 * Lets the signed-in user search for companies, pick one and ask to join it, and sets the height
 * of the result list from the browser window height. After the first render it subscribes to
 * viewport changes and loads the user, and it unsubscribes on dispose. When
 * CompanyIdToRequestToJoin is supplied, the component looks up that company's name and preselects
 * it. Searches return at most 30 matches, and picking a result replaces the selection. Sending the
 * request raises RequestedToJoinCompany only when the service reports success.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Services;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Companies;
using Portable.Dtos.User;
using Brirobex.WebBlazor.Components.Registration;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class FindCompanyScreen : ComponentBase, IBrowserViewportObserver, IAsyncDisposable
{
    /// <summary>
    /// Passed to the search service as the cap on how many matches come back.
    /// </summary>
    private const int MaxItems = 30;

    private CompanySearchResultDto _selectedCompany;
    private UserInfoDto _user;

    private bool _hasSearchedAtLeastOnce;

    [Parameter]
    public EventCallback<CompanySearchResultDto> RequestedToJoinCompany { get; set; }

    [Parameter]
    public EventCallback SwitchToCreateCompany { get; set; }

    [Parameter]
    public EventCallback ApprovedPendingCompanyInvite { get; set; }

    [Parameter]
    public long? CompanyIdToRequestToJoin { get; set; }

    [Inject] private IBrowserViewportService BrowserViewportService { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;
    [Inject] private ICompanyService CompanyService { get; set; } = null!;

    public string SearchText { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await BrowserViewportService.SubscribeAsync(this);
            _user = await UserService.GetLoggedInUserAsync();

            // The first render ran before the user was loaded, so a second render is requested to
            // show user-dependent content.
            await InvokeAsync(StateHasChanged);
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    public async ValueTask DisposeAsync()
    {
        await BrowserViewportService.UnsubscribeAsync(this);
    }

    Guid IBrowserViewportObserver.Id { get; } = Guid.NewGuid();
    /// <summary>
    /// Only breakpoint crossings raise notifications, so the height is re-bucketed on those changes
    /// and not on every resize.
    /// </summary>
    ResizeOptions IBrowserViewportObserver.ResizeOptions { get; } = new ResizeOptions() { NotifyOnBreakpointOnly = true };


    /// <summary>
    /// Static, so one value is shared by every instance of this component; a viewport change seen
    /// by one instance changes the list height for all.
    /// </summary>
    private static int _listHeight = 400;

    Task IBrowserViewportObserver.NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
    {
        var height = browserViewportEventArgs.BrowserWindowSize.Height;

        // Buckets the window height into a list height; for example, 700 fails the 550 and 650
        // checks, passes the 800 check, and gives 200.
        if (height < 550)
        {
            _listHeight = 0;
        }
        else if (height < 650)
        {
            _listHeight = 100;
        }
        else if (height < 800)
        {
            _listHeight = 200;
        }
        else if (height < 1000)
        {
            _listHeight = 300;
        }
        else
        {
            _listHeight = 400;
        }

        return InvokeAsync(StateHasChanged);
    }

    private bool HasSearchedAtLeastOnce
    {
        get => _hasSearchedAtLeastOnce;
        set
        {
            // Re-renders only on a real change, so later searches do not queue extra renders; the
            // InvokeAsync task is not awaited.
            if (value != _hasSearchedAtLeastOnce)
            {
                _hasSearchedAtLeastOnce = value;
                InvokeAsync(StateHasChanged);
            }
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter update; without an id it returns early and leaves any current
        // selection unchanged.
        if (!CompanyIdToRequestToJoin.HasValue)
            return;

        var name = await CompanyService.GetCompanyNameForId(CompanyIdToRequestToJoin.Value);

        _selectedCompany = new CompanySearchResultDto()
        {
            Id = CompanyIdToRequestToJoin.Value,
            Name = name,
        };
    }

    private async Task<List<CompanySearchResultDto>> SearchFunc(string searchText)
    {
        var res = await CompanyService.SearchCompaniesIncludeLogo(searchText, MaxItems);
        HasSearchedAtLeastOnce = true;
        return res.CompanySearchResultDtos;
    }

    private async Task OnSendRequest()
    {
        // Does nothing until a company has been chosen.
        if (_selectedCompany is null)
            return;
        var requested = await CompanyService.RequestToJoinCompany(_selectedCompany.Id);
        // The parent is told only when the service returns true; a false result leaves the screen
        // unchanged.
        if (requested)
        {
            await RequestedToJoinCompany.InvokeAsync(_selectedCompany);
        }
    }

    private void SearchTextChanged(string searchText)
    {
        SearchText = searchText;
    }

    private void SelectedItemChanged(CompanySearchResultDto selectedCompany)
    {
        _selectedCompany = selectedCompany;
    }
}
