/*
 * Serves an invite landing page at two routes and binds the invite's query-string values to
 * properties. After the first render, if a referrer id is present, it asks the server for invite
 * details using the page's own query string. It then sends one "Invite Followed" Segment event
 * carrying the referrer, company id and company name. RegisterUrl picks the registration link from
 * the pre-user values.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.WebUtilities;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Brand;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.LandingPages;

/// <summary>
/// App landing page to join Brirobex via invite
/// </summary>
[Layout(typeof(EmptyAnonymousLayout))]
[Route("/join-brirobex")]
[Route("/AppInvite")]
public partial class JoinBrirobexLandingPage : ComponentBase
{
    [Parameter]
    [SupplyParameterFromQuery(Name = "referrerId")]
    public string ReferrerId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "companyId")]
    public string CompanyId { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "preUserId")]
    public long? PreUserId { get; set; }
    
    [Parameter]
    [SupplyParameterFromQuery(Name = "auth")]
    public string PreUserSetPasswordAuthCode { get; set; }
    
    /// <summary>
    /// Both a pre-user id and a non-blank auth code are needed for the pre-user link:
    /// preUserId=5&amp;auth=abc gives CompletePreUserRegister(5, "abc"), while preUserId=5 alone
    /// falls back to Register().
    /// </summary>
    private string RegisterUrl => PreUserId == null || string.IsNullOrWhiteSpace(PreUserSetPasswordAuthCode)
        ? PageUrls.Register()
        : PageUrls.CompletePreUserRegister(PreUserId.Value, PreUserSetPasswordAuthCode);

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    [Inject]
    private IHttpService HttpService { get; set; }

    [Inject]
    private ISettings Settings { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstLoad)
    {
        await base.OnAfterRenderAsync(firstLoad);
        
        // OnAfterRenderAsync runs after every render, so this guard limits the lookup and the
        // event to one per component instance.
        if (!firstLoad)
        {
            // Only track if this is the first render
            return;
        }

        // Track analytics if we have a referrer
        if (!string.IsNullOrWhiteSpace(ReferrerId))
        {
            var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
            // The whole current query is forwarded unchanged, so the server receives the same
            // referrerId and companyId values the page was given.
            var appInviteDetails = await HttpService.Get<AppInviteDetailsDto>("User/AppInviteDetails" + uri.Query, true);
            
            // If the response or its content is null, the company name is sent as null and the
            // event still goes out.
            await TrackInviteFollowed(ReferrerId, CompanyId, appInviteDetails?.Content?.CompanyName);
        }
    }

    private async Task TrackInviteFollowed(string referrerId, string? companyId, string? companyName)
    {
        // Init must finish before SendTrack, and a fresh wrapper is built on each call.
        var analyticsWrapper = new SegmentAnalyticsWrapper(JsRuntime, Settings.SegmentWriteKey);
        await analyticsWrapper.Init();

        var analyticsProperties = new Dictionary<string, string?>()
        {
            { "referring_user_id", referrerId },
            { "referring_company_id", companyId },
            { "referring_company_name", companyName }
        };

        await analyticsWrapper.SendTrack("Invite Followed", analyticsProperties);
    }
}
