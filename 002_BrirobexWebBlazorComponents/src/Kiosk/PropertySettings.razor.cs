/*
 * Renders the kiosk settings tab for one property: a header with a learn-more button, then either
 * the kiosk options or an upgrade paywall. OnInitializedAsync sets up clipboard interop and loads
 * the property's KioskSettingsDto, and until that finishes _loaded is false and neither branch is
 * drawn. When unlocked, two CheckBoxCard children show the QR check-in and host-notification flags
 * and pass changes to handlers that write the DTO and send the value to IKioskSettingsService,
 * each guarded by its own busy flag. The kiosk URL field copies through the clipboard wrapper, and
 * the open-kiosk button logs out before navigating to the kiosk address.
 */
#nullable enable

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using MudBlazor;
using Brirobex.WebBlazor.Components.Account;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using System.ComponentModel.DataAnnotations;
using Portable.Dtos.Kiosk;
using Portable.Dtos;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Kiosk;

public partial class PropertySettings : ComponentBase
{
    /// <summary>
    /// Used to fetch the settings in OnInitializedAsync, in each update request and in the billing
    /// address built by Upgrade; settings are loaded only in OnInitializedAsync, so a later change
    /// of this value does not fetch them again.
    /// </summary>
    [Parameter]
    public long PropertyId { get; set; }

    /// <summary>
    /// Read on every render, so a new value from the parent switches between the settings and the
    /// paywall without reloading.
    /// </summary>
    [Parameter]
    public bool IsUnlocked { get; set; }

    /// <summary>
    /// False from the start of OnInitializedAsync until the DTO is assigned; BuildRenderTree checks
    /// it so neither branch reads _kioskSettingsDto before then.
    /// </summary>
    private bool _loaded = false;
    private CopyToClipboardWrapper _copyToClipboardWrapper = null!;
    private KioskSettingsDto _kioskSettingsDto = null!;
    /// <summary>
    /// One busy flag per setting: a toggle arriving while that setting's request runs is dropped,
    /// while the other setting is not blocked.
    /// </summary>
    private bool _updatingCheckIn = false;
    private bool _updatingNotify = false;

    [Inject] private IAuthenticationService AuthenticationService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IKioskSettingsService KioskSettingsService { get; set; } = null!;

    /// <summary>
    /// With _loaded false this is false too, so during loading only the header and divider show;
    /// with _loaded true and IsUnlocked false the paywall renders.
    /// </summary>
    private bool ShowPayWall => _loaded && !IsUnlocked;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-5 flex-column pa-5 pa-sm-10");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex justify-space-between flex-wrap");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex gap-2 flex-column");
        builder.AddAttribute(6, "style", "padding-bottom: 20px");

        builder.OpenComponent<MudText>(7);
        builder.AddComponentParameter(8, "Typo", Typo.subtitle2);
        builder.AddComponentParameter(9, "Class", "font-semi-bold");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, Resource.PropertyTabKiosk)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(13);
        builder.AddComponentParameter(14, "Typo", Typo.body2);
        builder.AddComponentParameter(15, "Class", "font-book");
        builder.AddComponentParameter(16, "Style", "color: var(--web-gray-600);");
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Resource.SetUpAndOpenKiosk)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<BrirobexButton>(20);
        builder.AddComponentParameter(21, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(22, "Href", Links.KioskLearnMore);
        builder.AddComponentParameter(23, "OpenLinkInNewTab", true);
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Resource.LearnMore)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<MudDivider>(27);
        builder.AddComponentParameter(28, "DividerType", DividerType.FullWidth);
        builder.CloseComponent();

        // Loaded and unlocked shows the settings; loaded and locked falls to the paywall branch;
        // not loaded renders neither.
        if (_loaded && IsUnlocked)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "d-flex flex-wrap");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "style", "width: 380px; padding-bottom: 20px");

            builder.OpenComponent<MudText>(33);
            builder.AddComponentParameter(34, "Typo", Typo.body2);
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(content => content.AddContent(36, Resource.KioskFeatures)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(38);
            builder.AddComponentParameter(39, "Typo", Typo.body2);
            builder.AddComponentParameter(40, "Class", "font-book");
            builder.AddComponentParameter(41, "Style", "color: var(--web-gray-600);");
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(content => content.AddContent(43, Resource.ActivateFeaturesForVisitors)));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "d-flex flex-column gap-4");
            builder.AddAttribute(47, "style", "width: 500px");

            builder.OpenComponent<CheckBoxCard>(48);
            // The cards receive the DTO values on every render; after a toggle the handler writes
            // the same value the card already holds, so the card's guard makes the re-render call
            // no handler again.
            builder.AddComponentParameter(49, "IsChecked", _kioskSettingsDto.IsQrCheckInEnabled);
            builder.AddComponentParameter(50, "Label", Resource.QRCodeCheckIn);
            builder.AddComponentParameter(51, "IsCheckedChanged", EventCallback.Factory.Create<bool>(this, UpdateQrCheckInSetting));
            builder.AddComponentParameter(52, "Description", Resource.DisplayQrCodeOnKiosk);
            builder.CloseComponent();

            builder.OpenComponent<CheckBoxCard>(54);
            builder.AddComponentParameter(55, "IsChecked", _kioskSettingsDto.IsNotifyHostEnabledForKiosk);
            builder.AddComponentParameter(56, "Label", Resource.HostNotifications);
            builder.AddComponentParameter(57, "IsCheckedChanged", EventCallback.Factory.Create<bool>(this, UpdateNotifyHostSetting));
            builder.AddComponentParameter(58, "Description", Resource.AllowVisitorsToNotify);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<MudDivider>(59);
            builder.AddComponentParameter(60, "DividerType", DividerType.FullWidth);
            builder.CloseComponent();

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "d-flex flex-wrap");

            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "style", "width: 380px; padding-bottom: 20px");

            builder.OpenComponent<MudText>(65);
            builder.AddComponentParameter(66, "Typo", Typo.body2);
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(content => content.AddContent(68, Resource.YourKiosk)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(70);
            builder.AddComponentParameter(71, "Typo", Typo.body2);
            builder.AddComponentParameter(72, "Class", "font-book");
            builder.AddComponentParameter(73, "Style", "color: var(--web-gray-600);");
            builder.AddAttribute(74, "ChildContent", (RenderFragment)(content => content.AddContent(75, Resource.UseKioskOnDevice)));
            builder.CloseComponent();

            builder.OpenComponent<MudLink>(77);
            builder.AddComponentParameter(78, "Href", Links.KioskLearnMore);
            builder.AddComponentParameter(79, "Color", Color.Primary);
            builder.AddComponentParameter(80, "Class", "font-semi-bold");
            builder.AddComponentParameter(81, "Typo", Typo.body2);
            builder.AddAttribute(82, "ChildContent", (RenderFragment)(content => content.AddContent(83, Resource.LearnMore)));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "d-flex flex-grow-1 flex-column gap-6");
            builder.AddAttribute(87, "style", "max-width: 500px");

            builder.OpenComponent<BrirobexButton>(88);
            builder.AddComponentParameter(89, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenKiosk));
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(content => content.AddContent(91, Resource.OpenKiosk)));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(93);
            builder.AddComponentParameter(94, "Label", Resource.KioskUrlLink);
            builder.AddComponentParameter(95, "Variant", Variant.Outlined);
            // The read-only field shows KioskUrl, and its copy icon copies that same URL through
            // CopyTextToClipboard.
            builder.AddComponentParameter(96, "Text", _kioskSettingsDto.KioskUrl);
            builder.AddComponentParameter(97, "Adornment", Adornment.End);
            builder.AddComponentParameter(98, "AdornmentIcon", "icon-copy-02");
            builder.AddComponentParameter(99, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyTextToClipboard));
            builder.AddComponentParameter(100, "FullWidth", true);
            builder.AddComponentParameter(101, "ReadOnly", true);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<MudDivider>(102);
            builder.AddComponentParameter(103, "DividerType", DividerType.FullWidth);
            builder.CloseComponent();
        }
        else if (ShowPayWall)
        {
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "my-6");

            builder.OpenComponent<MudCard>(106);
            builder.AddComponentParameter(107, "Elevation", 5);
            builder.AddComponentParameter(108, "Style", "max-width: 450px; border-radius: 10px; min-width: 300px; margin: auto");
            builder.AddAttribute(109, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PayWallContentLegacy>(110);
                content.AddComponentParameter(111, "Header", Resource.PremiumToUnlockThisFeature);
                content.AddComponentParameter(112, "ButtonText", Resource.Upgrade);
                // The paywall's button leads to the billing settings for this property.
                content.AddComponentParameter(113, "OnButtonClick", EventCallback.Factory.Create(this, Upgrade));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Rendering can happen at each await below, so the flag stays false until the DTO is in
        // place.
        _loaded = false;
        _copyToClipboardWrapper = new CopyToClipboardWrapper(JsRuntime);

        // Init is awaited before any copy can run, since the copy icon only renders after _loaded
        // becomes true at the end of this method.
        await _copyToClipboardWrapper.Init();

        // Set once and reused for every finished copy to show a success snackbar.
        _copyToClipboardWrapper.OnCopyToClipboardFinish = () =>
        {
            Snackbar.Add(Resource.CopiedSuccessfully, Severity.Success);
        };

        // Holds both flags and both kiosk addresses used by the settings branch.
        _kioskSettingsDto = await KioskSettingsService.GetKioskSettingsInfo(PropertyId);

        _loaded = true;
    }

    /// <summary>
    /// The DTO is written before the request, so the next render passes the new value back to the
    /// card, and the request sends that same stored value.
    /// </summary>
    private async Task UpdateQrCheckInSetting(bool value)
    {
        // For example, a toggle to true arriving while a request for false is still pending
        // returns here, and true is neither stored in the DTO nor sent.
        if (_updatingCheckIn)
        {
            return;
        }

        _updatingCheckIn = true;

        _kioskSettingsDto.IsQrCheckInEnabled = value;

        try
        {
            await KioskSettingsService.UpdateQrCheckInSetting(PropertyId, _kioskSettingsDto.IsQrCheckInEnabled);
        }
        finally
        {
            // The flag is cleared even if the request throws, so later toggles of this setting
            // are still handled.
            _updatingCheckIn = false;
        }
    }

    /// <summary>
    /// Same pattern as UpdateQrCheckInSetting for the host-notification flag, with its own busy
    /// flag, so both requests may run at once.
    /// </summary>
    private async Task UpdateNotifyHostSetting(bool value)
    {
        if (_updatingNotify)
        {
            return;
        }

        _updatingNotify = true;

        _kioskSettingsDto.IsNotifyHostEnabledForKiosk = value;

        try
        {
            await KioskSettingsService.UpdateNotifyHostSetting(PropertyId, _kioskSettingsDto.IsNotifyHostEnabledForKiosk);
        }
        finally
        {
            _updatingNotify = false;
        }
    }

    /// <summary>
    /// Copies the URL shown in the text field; the success snackbar comes from the callback set in
    /// OnInitializedAsync.
    /// </summary>
    private async Task CopyTextToClipboard()
    {
        await _copyToClipboardWrapper.CopyToClipboard(_kioskSettingsDto.KioskUrl);
    }

    private void Upgrade()
    {
        // The relative address resolves against the app's base URI and opens the Billing tab for
        // this property; false keeps the navigation client-side without a full page load.
        NavigationManager.NavigateTo($"settings?InternalTabRoute=Billing&propertyId={PropertyId}", false);
    }

    /// <summary>
    /// Logout is awaited before leaving, and NavigateTo with forceLoad true then loads
    /// KioskShortUrl as a full page request instead of a client-side route change.
    /// </summary>
    private async void OpenKiosk()
    {
        await AuthenticationService.Logout();

        NavigationManager.NavigateTo(_kioskSettingsDto.KioskShortUrl, true);
    }
}
