/*
 * Frames the kiosk pages. On initialization it takes a property ID and auth code from the URL
 * path, loads the property name, logo and company name for the header, and reloads them whenever
 * the content service raises ContentChanged. One flag, set when the path contains "checkout",
 * picks the header widget's icon, text and colour, and it is rechecked after each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Serilog;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Client.Layouts;

public partial class KioskLayout: LayoutComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private IKioskContentService KioskContentService { get; set; } = null!;
    [Inject]
    private IKioskService KioskService { get; set; } = null!;
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    private string? _propertyName;
    private string? _propertyId;
    private string? _authCode;
    private string? _logoUrl;
    private string? _companyName;
    private bool _onCheckOutPage;

    private string HeaderWidgetIcon => _onCheckOutPage
        ? "icon-log-out-04"
        : "icon-log-in-04";

    private string HeaderWidgetText => _onCheckOutPage
        ? Components.Resources.Resource.CheckOut
        : Components.Resources.Resource.CheckIn;

    private IconColor HeaderWidgetColor => _onCheckOutPage
        ? IconColor.DarkerOrange
        : IconColor.DarkGreen;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        var url = new Uri(NavigationManager.Uri);
        try
        {
            // For a path like /kiosk/42/abc/checkout, Split('/') yields ["", "kiosk", "42", "abc",
            // "checkout"], so index 2 is "42" and index 3 is "abc". A path with fewer than four
            // segments throws IndexOutOfRangeException, which is caught below, and the header
            // stays empty and unsubscribed.
            _propertyId = url.AbsolutePath.Split('/')[2];
            _authCode = url.AbsolutePath.Split('/')[3];
            _onCheckOutPage = url.AbsolutePath.Contains("checkout");

            await UpdateContentAsync();

            // Removing the handler first keeps at most one copy of it on the service.
            KioskContentService.ContentChanged -= UpdateContent;
            KioskContentService.ContentChanged += UpdateContent;
        }
        catch (IndexOutOfRangeException ex)
        {
            Log.Logger.Warning("URL too short to find property name, not displaying a header." + 
                               "\n{0}", ex.Message);
        }
        catch (NullReferenceException ex)
        {
            Log.Logger.Warning("Property ID or authcode is null. Not displaying header." + 
                               "\n{0}", ex.Message);
        }
        catch (Exception ex)
        {
            Log.Logger.Error("Unexpected exception thrown when displaying property name:" +
                             "\nMessage: {0}", ex.Message);
        }

        // This runs after the try/catch, so the page height is set even when loading the header
        // failed.
        var setMobilePageHeightWrapper = new SetResponsivePageHeightWrapper(JsRuntime);
        await setMobilePageHeightWrapper.Init();
        await setMobilePageHeightWrapper.SetResponsivePageHeight("page");
    }

    protected override void OnAfterRender(bool firstRender)
    {
        var url = new Uri(NavigationManager.Uri);
        var currentOnCheckOutPage = _onCheckOutPage;
        // The flag is recomputed after each render, and StateHasChanged is requested only when it
        // differs. A move between check-in and check-out updates the header, and a render does not
        // trigger another one.
        _onCheckOutPage = url.AbsolutePath.Contains("checkout");
        if (currentOnCheckOutPage != _onCheckOutPage)
        {
            InvokeAsync(StateHasChanged);
        }
    }

    private async Task UpdateContentAsync()
    {
        // The three lookups run one after another. The null-forgiving IDs are reached only after
        // both were parsed from the URL, because the event subscription is also made only after
        // parsing.
        _propertyName = await KioskContentService.GetCurrentPropertyName(_propertyId!, _authCode!);
        _logoUrl = await KioskContentService.GetCompanyLogo(_propertyId!, _authCode!);
        _companyName = await KioskContentService.GetCompanyName(_propertyId!, _authCode!);
        await InvokeAsync(StateHasChanged);
    }

    private void UpdateContent(object? sender, EventArgs eventArgs)
    {
        UpdateContentAsync().FireForgetSafely();
    }
}
