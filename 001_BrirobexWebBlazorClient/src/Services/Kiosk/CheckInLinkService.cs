/*
 * Keeps a single CheckInLinkContext in browser local storage under one fixed key. A value saved
 * with the setter is what the getter reads back later, even after the service instance is gone.
 */
using Blazored.LocalStorage;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Services.Kiosk;

public class CheckInLinkService : ICheckInLinkService
{
    private ILocalStorageService _localStorage;
    /// <summary>
    /// Both methods use this key, so each set replaces the context saved before it.
    /// </summary>
    private const string CheckInLinkContextLocalStorageKey = "CheckInLinkContext";

    public CheckInLinkService(ILocalStorageService localStorage)
    {
        _localStorage = localStorage;
    }

    public async Task<CheckInLinkContext> GetCheckInLinkContext()
    {
        return await _localStorage.GetItemAsync<CheckInLinkContext>(CheckInLinkContextLocalStorageKey);
    }

    public async Task SetCheckInLinkContext(CheckInLinkContext context)
    {
        await _localStorage.SetItemAsync(CheckInLinkContextLocalStorageKey, context);
    }
}
