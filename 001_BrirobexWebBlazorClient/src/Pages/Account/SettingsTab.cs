namespace Brirobex.WebBlazor.Client.Pages.Account;

/// <summary>
/// The tabs of the settings page; each name is also the InternalTabRoute value that opens the tab.
/// </summary>
public enum SettingsTab
{
    Profile,
    Password,
    Company,
    Jobs,
    Billing
}
