/*
 * Logs in as the admin first with a wrong password and then with the right one, checking the login
 * result, the error codes and the authentication state after each, then logs out and checks the
 * state again.
 */
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Logon;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class AuthenticationTests
{
    [Fact]
    public async Task LogInWithPasswordThenLogOut()
    {
        using var h = new ClientHarness();
        var auth = h.Authentication();

        var wrong = await auth.LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = "not-it" });
        Assert.False(wrong.Content.LoginSucceeded);
        Assert.Contains(ErrorCode.InvalidLoginAttempt, wrong.ErrorCodes);
        // A failed login leaves the authentication state unauthenticated.
        Assert.False((await h.AuthState.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);

        var right = await auth.LoginWithPassword(new LoginRequestDto { Email = ClientHarness.AdminEmail, Password = ClientHarness.AdminPassword });
        Assert.True(right.Content.LoginSucceeded);
        var user = (await h.AuthState.GetAuthenticationStateAsync()).User;
        Assert.True(user.Identity.IsAuthenticated);
        // The role is matched by the enum member's name, taken from ToString.
        Assert.True(user.IsInRole(UserRoleType.SystemAdmin.ToString()));
        Assert.Equal(ClientHarness.AdminEmail, (await h.UserService.GetLoggedInUserAsync(true)).Email);

        await auth.Logout();
        Assert.False((await h.AuthState.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);
    }
}
