/*
 * Covers the calls a visitor reaches through links: email unsubscribe codes, app invite details
 * and short URLs. The store makes the links, since no client page creates them.
 */
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Logon;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class LandingTests
{
    [Fact]
    public async Task UnsubscribeLinkOptsOutOnlyWithItsOwnCode()
    {
        using var h = new ClientHarness();
        var farmer = h.Store.AddUser("farmer@example.nz", "Farmer123!", "Fred", "Farmer");
        var link = h.Store.UnsubscribeLink("http://localhost", farmer, EmailSubscriptionType.WeeklyReport);
        // The code is taken from the link's authCode query parameter, as the landing page would
        // read it.
        var code = System.Web.HttpUtility.ParseQueryString(new System.Uri(link).Query)["authCode"];

        // The code is bound to WeeklyReport, so using it for another subscription type fails with
        // NoAccessCodeFound and opts nothing out.
        var wrongKind = await h.UserService.UpdateEmailSubscription(new UpdateEmailSubscriptionDto
            { UserId = farmer.Id, AuthCode = code, OptOut = true, SubscriptionType = EmailSubscriptionType.TaskAssignment });
        Assert.Contains(ErrorCode.NoAccessCodeFound, wrongKind.ErrorCodes);
        var right = await h.UserService.UpdateEmailSubscription(new UpdateEmailSubscriptionDto
            { UserId = farmer.Id, AuthCode = code, OptOut = true, SubscriptionType = EmailSubscriptionType.WeeklyReport });
        Assert.True(right.Content);
        Assert.Contains((farmer.Id, EmailSubscriptionType.WeeklyReport), h.Store.EmailOptOuts);
    }

    [Fact]
    public async Task InviteNamesItsCompanyAndShortLinksLead()
    {
        using var h = new ClientHarness();
        await h.Authentication().LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        var company = (await h.HttpService.Post<long?>("companies/create", new CompanyCreateDto { Name = "Kauri Farms" })).Content;

        // With a companyId the invite names that company, and without one CompanyName comes back
        // null.
        var invite = await h.HttpService.Get<AppInviteDetailsDto>($"User/AppInviteDetails?referrerId=1&companyId={company}");
        Assert.Equal("Kauri Farms", invite.Content.CompanyName);
        Assert.Null((await h.HttpService.Get<AppInviteDetailsDto>("User/AppInviteDetails?referrerId=1")).Content.CompanyName);

        var shortUrl = h.Store.ShortUrl("http://localhost", "/kiosk/5/abc");
        // ShortUrl returns an absolute URL. Its path without the leading slash is the relative
        // route HttpService requests, and the answer is the stored target. An unknown key gives
        // null content.
        Assert.Equal("/kiosk/5/abc", (await h.HttpService.Get<string>(new System.Uri(shortUrl).AbsolutePath.TrimStart('/'))).Content);
        Assert.Null((await h.HttpService.Get<string>("s/unknown")).Content);
    }
}
