using System.Linq;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Pages.Account;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Inputs;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Account;
using Portable.Dtos.Logon;
using Portable.Dtos.User;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class AccountTests
{
    private const string Email = "jane.farmer@example.com";

    /// <summary>
    /// The default password is the one later tests treat as the original: login with it must fail
    /// after a reset, and the tab test expects it to survive a refused change. Prefix and number
    /// are kept apart here so the profile test can check they come back split the same way.
    /// </summary>
    private static RegisterDto Registration(string password = "Passw0rdX") =>
        new() { Email = Email, Password = password, FirstName = "Jane", LastName = "Farmer", PhonePrefix = "64", PhoneNumber = "211234567", JobTitle = "Farm manager" };

    /// <summary>
    /// Takes the newest token of the purpose, so a second email for the same purpose wins over the
    /// first; Last throws if no email of that purpose was sent, which fails the test early.
    /// </summary>
    private static string LastToken(ClientHarness h, string purpose) => h.Store.EmailedTokens.Last(t => t.Purpose == purpose).Token;

    [Fact]
    public async Task RegisterLogsInAndTheEmailedLinkConfirmsTheEmailOnce()
    {
        using var h = new ClientHarness();
        var accounts = new AccountService(h.HttpService);

        // Checked before registering, so the later false answer comes from the new account alone.
        Assert.True((await accounts.IsEmailAvailable(Email)).Content);
        var registered = await accounts.Register(Registration());
        Assert.True(registered.Content.LoginSucceeded);
        var user = await h.UserService.GetLoggedInUserAsync(true);
        // The cast gives both tuples the same element types, which the generic Assert.Equal needs.
        Assert.Equal(("Jane", "Farmer", registered.Content.UserId), (user.FirstName, user.LastName, (long?)user.UserId));

        // The email is taken now: the check says so and a second registration is refused.
        Assert.False((await accounts.IsEmailAvailable(Email.ToUpperInvariant())).Content);
        // Sent in upper case, so this shows the taken-email check ignores case.
        Assert.Contains(ErrorCode.InvalidEmailAddress, (await accounts.Register(Registration())).ErrorCodes);

        var token = LastToken(h, "confirm-email");
        Assert.True(await h.UserService.ConfirmEmail(new ConfirmEmailDto { Token = token }));
        Assert.True(h.Store.FindUser(Email).EmailConfirmed);
        // The same token a second time is refused: confirmation consumes it.
        Assert.False(await h.UserService.ConfirmEmail(new ConfirmEmailDto { Token = token }));
    }

    [Fact]
    public async Task ResetPasswordByTheEmailedLinkThenChangeItInSettings()
    {
        using var h = new ClientHarness();
        await new AccountService(h.HttpService).Register(Registration());
        // Logged out so the reset and the logins below start without a session.
        await h.Authentication().Logout();

        Assert.Empty((await h.UserService.GetResetPasswordLink(new ForgotPasswordDto { Email = Email })).ErrorCodes);
        // The token belongs to the registered address; pairing it with another email is refused
        // before the password changes.
        var reset = new ResetPasswordDto { Email = "someone.else@example.com", Token = LastToken(h, "reset-password"), NewPassword = "N3wPassword", ConfirmPassword = "N3wPassword" };
        Assert.Contains(ErrorCode.ClientIdentityMismatch, (await h.UserService.ResetPassword(reset)).ErrorCodes);
        reset.Email = Email;
        Assert.True((await h.UserService.ResetPassword(reset)).Content);
        // Reusing the spent token reports AccessCodeUsed rather than succeeding again.
        Assert.Contains(ErrorCode.AccessCodeUsed, (await h.UserService.ResetPassword(reset)).ErrorCodes);

        var auth = h.Authentication();
        // After the reset the old password no longer logs in.
        Assert.False((await auth.LoginWithPassword(new LoginRequestDto { Email = Email, Password = "Passw0rdX" })).Content.LoginSucceeded);
        Assert.True((await auth.LoginWithPassword(new LoginRequestDto { Email = Email, Password = "N3wPassword" })).Content.LoginSucceeded);

        var userId = (await h.UserService.GetLoggedInUserAsync(true)).UserId;
        // A wrong current password leaves the stored password as it was, so the next call still
        // needs the reset password.
        Assert.False(await h.UserService.ChangePassword(userId, new ChangePasswordDto { CurrentPassword = "wrong", NewPassword = "Th1rdPassword", ConfirmPassword = "Th1rdPassword" }));
        Assert.True(await h.UserService.ChangePassword(userId, new ChangePasswordDto { CurrentPassword = "N3wPassword", NewPassword = "Th1rdPassword", ConfirmPassword = "Th1rdPassword" }));
        // Read from the store, not through a login, so the check does not change the session.
        Assert.True(h.Store.CheckPassword(h.Store.FindUser(Email), "Th1rdPassword"));
    }

    [Fact]
    public async Task TheProfileShowsTheRegisteredNumberApartFromItsCountryPrefix()
    {
        using var h = new ClientHarness();
        await new AccountService(h.HttpService).Register(Registration());
        var profile = await h.UserService.GetProfileForEdit((await h.UserService.GetLoggedInUserAsync(true)).UserId);
        Assert.Equal(("64", "211234567"), (profile.SelectedPhonePrefix, profile.PhoneNumber));
    }

    [Fact]
    public async Task ArrowKeysInAPhonePrefixListWithNoCountriesDoNothing()
    {
        using var h = new ClientHarness();
        // The component context shares this harness's services and server.
        await using var ctx = h.Components();
        var phone = ctx.Render<PhoneInput>();

        phone.Find(".simple-select").Click();
        phone.Find("input.html-input").KeyDown(new KeyboardEventArgs { Code = "ArrowDown" });
        phone.Find("input.html-input").KeyDown(new KeyboardEventArgs { Code = "ArrowUp" });

        // Nothing is focused after both keys, so navigation with an empty list neither throws nor
        // marks an item.
        Assert.Empty(phone.FindAll(".is-focused"));
    }

    [Fact]
    public async Task MismatchedNewPasswordsShowTheTabsOwnMessage()
    {
        using var h = new ClientHarness();
        await new AccountService(h.HttpService).Register(Registration());
        var user = await h.UserService.GetLoggedInUserAsync(true);
        await using var ctx = h.Components();
        var tab = ctx.Render<ChangePasswordTab>(p => p.Add(x => x.CurrentUser, user));

        var inputs = tab.FindAll("input");
        // Inputs are taken by position: current password, then new, then confirmation.
        inputs[0].Change("Passw0rdX");
        inputs[1].Input("N3wPassword");
        inputs[2].Input("Other1Password");
        tab.Find("form").Submit();

        // The submit is handled asynchronously, so the markup is polled until the message appears.
        tab.WaitForAssertion(() => Assert.Contains("Passwords must match.", tab.Markup));
        // The refused form never reached the server: the original password still holds.
        Assert.True(h.Store.CheckPassword(h.Store.FindUser(Email), "Passw0rdX"));
    }

    [Fact]
    public async Task ResetByTheIdentityLinkAnswersItsErrorsForAnUnknownCode()
    {
        using var h = new ClientHarness();
        // A link is requested first so the store holds a real reset code for the admin.
        await h.UserService.GetResetPasswordLink(new ForgotPasswordDto { Email = ClientHarness.AdminEmail });
        // This DTO is the Identity-style one, carrying a ResetCode instead of a token and
        // confirmation.
        var dto = new Portable.Dtos.Account.Identity.ResetPasswordDto { Email = ClientHarness.AdminEmail, NewPassword = "N3wPassword", ResetCode = "not-the-code" };

        Assert.NotEmpty((await h.UserService.ResetPassword(dto)).Errors);
        dto.ResetCode = LastToken(h, "reset-password");
        Assert.Empty((await h.UserService.ResetPassword(dto)).Errors);
        Assert.True(h.Store.CheckPassword(h.Store.FindUser(ClientHarness.AdminEmail), "N3wPassword"));
    }

    [Fact]
    public async Task InvitedPreUserCompletesRegistrationWithTheInviteCodeOnly()
    {
        using var h = new ClientHarness();
        // Added straight to the store with no password, as an invited user before registration.
        var preUser = new ApiServer.UserRecord { Id = h.Store.NextId(), Email = "invited@example.com", FirstName = "Ivy" };
        h.Store.Users.Add(preUser);
        var invite = h.Store.AddMembership(h.Store.AddCompany("Green Acres", null), preUser, CompanyMembershipStatus.Invited, false);

        // A wrong code yields no pre-user, so the page cannot be opened by guessing the id alone.
        Assert.Null(await h.UserService.GetPreUser(preUser.Id, "not-the-code"));
        Assert.Equal("Ivy", (await h.UserService.GetPreUser(preUser.Id, invite.AuthCode)).FirstName);

        var done = await h.UserService.CompletePreUserRegistration(preUser.Id, invite.AuthCode,
            new CompleteRegistrationDto { FirstName = "Ivy", LastName = "Grower", Password = "Passw0rdX", HasAcceptedTermsAndConditions = true });
        Assert.Equal(preUser.Id, done.Content.UserId);
        var user = await h.UserService.GetLoggedInUserAsync(true);
        Assert.Equal("Grower", user.LastName);
        // Completing by the invite's code accepts the invite: the set-up flow finds the user in the company.
        Assert.Equal(invite.CompanyId, Assert.Single(user.Companies).Id);
        // Once registered the invite no longer opens the pre-user page.
        Assert.Null(await h.UserService.GetPreUser(preUser.Id, invite.AuthCode));
    }

    [Fact]
    public async Task EmailedLoginLinkLogsInOnce()
    {
        using var h = new ClientHarness();
        var auth = h.Authentication();

        // An unknown address is refused instead of silently sending nothing.
        Assert.Contains(ErrorCode.InvalidEmailAddress, (await auth.SendLoginLink("nobody@example.com")).ErrorCodes);
        Assert.True((await auth.SendLoginLink(ClientHarness.AdminEmail)).Content);
        // The token is read from the user's record rather than from the emailed-tokens list.
        var link = new LinkLoginDto { Email = ClientHarness.AdminEmail, Token = h.Store.FindUser(ClientHarness.AdminEmail).EmailedToken };

        Assert.False((await auth.LoginWithLink(new LinkLoginDto { Email = link.Email, Token = "wrong" })).Content);
        Assert.True((await auth.LoginWithLink(link)).Content);
        Assert.True((await h.AuthState.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);
        await auth.Logout();
        // After logout the same link no longer logs in: each link works once.
        Assert.False((await auth.LoginWithLink(link)).Content);
    }

    [Fact]
    public async Task TrialRegistrationCreatesTheCompanyWhoseDashboardCountsOnlyItsMembers()
    {
        using var h = new ClientHarness();
        var registration = Registration();
        registration.Trial = true;
        await new AccountService(h.HttpService).Register(registration);
        // Created through the raw HTTP service; Value throws if the server answers with no id.
        var companyId = (await h.HttpService.Post<long?>("companies/create", new Portable.Dtos.Companies.CompanyCreateDto { Name = "Tom Orchards" })).Content.Value;
        var dashboard = new DashboardService(h.HttpService, h.ErrorService);

        // One member: only the registering user, not the store's admin.
        Assert.Equal(1, (await dashboard.GetTeamLocatorCounts(companyId)).Content.TotalMembersCount);
        Assert.Empty(await dashboard.GetRiskCount(System.DateTime.UtcNow.AddDays(-7), companyId));
        // Another company's dashboard is closed to this user.
        var other = h.Store.AddCompany("Someone Else Ltd", null);
        // Made directly in the store, so this user never joined it.
        Assert.Contains(ErrorCode.Forbidden, (await dashboard.GetTeamLocatorCounts(other.Id)).ErrorCodes);
    }
}
