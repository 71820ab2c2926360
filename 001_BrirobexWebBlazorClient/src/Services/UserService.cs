/*
 * Tracks the logged-in user for the Blazor client and wraps the user and account endpoints.
 * GetLoggedInUserAsync resolves the authentication state, fetches the user's info and caches it
 * behind a semaphore. Authentication state changes clear the cache and may raise UserLoggedOff;
 * company switches, user access and completed registrations refresh it. UserChanged fires only
 * when a fetch stores a real user. The remaining methods are single requests for profiles,
 * passwords, invites and subscriptions, and most of them pass their responses to the error
 * service.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using Brirobex.WebBlazor.Components;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Account.Identity;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using Serilog;
using IdentityResponse = Portable.Dtos.Account.Identity.IdentityResponse;
using ResetPasswordDto = Portable.Dtos.Account.ResetPasswordDto;
using IdentityResetPasswordDto = Portable.Dtos.Account.Identity.ResetPasswordDto;

namespace Brirobex.WebBlazor.Client.Services;

/// <summary>
/// Common service for User-related tasks
/// </summary>
public class UserService : IUserService, IDisposable
{

    /// <summary>
    /// Raised with the user's info after a fetch caches a live user. Cache hits and anonymous,
    /// failed or deleted-user lookups do not raise it.
    /// </summary>
    public event EventHandler<UserInfoDto>? UserChanged;

    /// <summary>
    /// Raised when the authentication provider reports a new state whose identity exists and is not
    /// authenticated.
    /// </summary>
    public event EventHandler? UserLoggedOff;

    public bool ShowLoggedInPopup { get; set; }

    private readonly IHttpService _httpService;
    private readonly NavigationManager _navigationManager;
    private readonly AuthenticationStateProvider _authenticationStateProvider;
    private readonly IErrorService _errorService;

    /// <summary>
    /// A single slot, so only one caller at a time resolves and fetches the user.
    /// </summary>
    private readonly SemaphoreSlim _fetchingUserSemaphore = new(1);
    /// <summary>
    /// Null means nothing is cached yet. A wrapper holding a null DTO means the lookup was done and
    /// found no usable user, and that result is then served from the cache.
    /// </summary>
    private CachedUserInfo? _cachedUser;

    public UserService(IHttpService httpService, NavigationManager navigationManager, AuthenticationStateProvider authenticationStateProvider, IErrorService errorService)
    {
        _httpService = httpService;
        _navigationManager = navigationManager;
        _authenticationStateProvider = authenticationStateProvider;
        _errorService = errorService;

#pragma warning disable BL0005
        // Removing before adding keeps this instance subscribed exactly once to the provider's
        // event.
        _authenticationStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
        _authenticationStateProvider.AuthenticationStateChanged += OnAuthenticationStateChanged;
#pragma warning restore BL0005        
    }

    public async Task<UserInfoDto?> GetLoggedInUserAsync(bool forceRefresh = false)
    {
        // Fast path that skips the semaphore; forceRefresh bypasses both this check and the one
        // made after waiting.
        if (_cachedUser != null && !forceRefresh)
        {
            return _cachedUser.UserInfoDto;
        }

        try
        {
            await _fetchingUserSemaphore.WaitAsync();

            // Other threads may have updated the cache while we were waiting for the semaphore
            if (_cachedUser != null && !forceRefresh)
            {
                return _cachedUser.UserInfoDto;
            }

            var user = await _authenticationStateProvider.GetAuthenticationStateAsync();

            // An anonymous or unauthenticated principal caches a null user, so later calls return
            // null without consulting the provider until the cache is cleared.
            if (user.User.Identity == null || !user.User.Identity.IsAuthenticated)
            {
                _cachedUser = new CachedUserInfo
                {
                    UserInfoDto = null,
                };

                return null;
            }
            else
            {
                // A failed call leaves dto null; errors are reported and nothing is cached, so the
                // next call fetches again.
                var response = await _httpService.Get<UserInfoDto>("User/UserInfo", true);
                _errorService.HandleAnyErrors(response);
                var dto = response.Content;

                if (dto == null)
                {
                    return null;
                }

                // A deleted account is cached as no user, and the app is sent to the logout page
                // before null is returned.
                if (dto.IsDeleted)
                {
                    _cachedUser = new CachedUserInfo
                    {
                        UserInfoDto = null,
                    };
                    _navigationManager.NavigateTo(PageUrls.Logout());

                    return null;
                }

                _cachedUser = new CachedUserInfo
                {
                    UserInfoDto = dto,
                };
            }

        }
        finally
        {
            _fetchingUserSemaphore.Release();
        }

        // Reached only when a live user was just stored, because every other branch returns inside
        // the try; the semaphore is already released when subscribers run.
        UserChanged?.Invoke(this, _cachedUser.UserInfoDto);

        return _cachedUser.UserInfoDto;
    }

    public async Task RefreshCachedUser()
    {
        // Clearing first makes the next call skip both cache checks and fetch anew, which also
        // raises UserChanged if a user is found.
        _cachedUser = null;
        await GetLoggedInUserAsync();
    }

    public async Task SetActiveCompanyAsync(long companyId)
    {
        // The API call checks permissions for the companyId automatically, so we just use the result of that rather than checking for permissions here (saves a query)
        var response = await _httpService.Get<bool>($"User/SetActiveCompany?companyId={companyId}", true);

        // The cache is refreshed only when the server returns true with no error codes. Otherwise
        // the cached user keeps its old active company and nothing goes to the error service.
        if (response.Content && !response.ErrorCodes.Any())
        {
            await RefreshCachedUser();
        }
    }

    public async Task EnsureLoggedInUserActiveCompanyMatches(long companyId)
    {
        var activeUser = await GetLoggedInUserAsync();
        // Switches only when the cached active company differs. For example, cached 5 and
        // requested 7 triggers a switch, while 7 and 7 makes no request.
        if (activeUser.ActiveCompanyId != companyId)
        {
            await SetActiveCompanyAsync(companyId);
        }
    }

    public async Task<Response<bool>> SetUserToAccess(string userIdOrEmailToGhost)
    {
        // Set the logged-in user ID to the logged-in user service - this also updates the IUserMetaData with this user's email and whether self-approval is allowed
        var userDto = new UserSelectionDto()
        {
            UserIdOrEmail = userIdOrEmailToGhost
        };

        var response = await _httpService.Post<bool>("SystemMaintenance/AccessUser", userDto);

        if (response.ErrorCodes.Any())
        {
            return response; // We hit an issue, and the API should have logged it
        }

        await RefreshCachedUser(); //also need to refresh the cache, as STU is different now

        // Navigation happens only after a successful switch, once the cache holds the accessed
        // user.
        _navigationManager.NavigateTo("");

        return response;
    }

    public async Task<List<PropertyTextDto>> GetPropertiesForUser()
    {
        var response = await _httpService.Get<List<PropertyTextDto>>("User/Properties", true);
        _errorService.HandleAnyErrors(response);
        // Null content becomes an empty list, so callers can enumerate without a null check.
        return response.Content ?? new List<PropertyTextDto>();
    }
    public async Task<List<PropertyIndustryIdDto>> GetPropertiesWithIndustryIdsForUser()
    {
        var response = await _httpService.Get<List<PropertyIndustryIdDto>>("User/Properties/IndustryIds", true);
        _errorService.HandleAnyErrors(response);
        return response.Content ?? new List<PropertyIndustryIdDto>();
    }

    public async Task<PreUserDto> GetPreUser(long id, string authCode)
    {
        // No error service call here; the caller receives whatever content the response holds.
        var response = await _httpService.Get<PreUserDto>($"PreUsers/{id}/{authCode}", true);

        return response.Content;
    }

    public async Task<Response<RegisterResponseDto>> CompletePreUserRegistration(long preUserId, string authCode, CompleteRegistrationDto dto)
    {
        var response = await _httpService.Post<RegisterResponseDto>($"PreUsers/{preUserId}/{authCode}/CompleteRegistration", dto);

        // The cache is refreshed only when the server reports a successful login; null content
        // counts as not logged in.
        if (response.Content?.LoginSucceeded ?? false)
        {
            await RefreshCachedUser();
        }

        return response;
    }

    public void Dispose()
    {
#pragma warning disable BL0005
        // Detaches the handler attached in the constructor, so the provider no longer references
        // this instance.
        _authenticationStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
#pragma warning restore BL0005
    }

    public async Task<Response<NoContentResponse>> GetResetPasswordLink(ForgotPasswordDto dto)
    {
        return await _httpService.Post<NoContentResponse>("account/reset-password-link", dto);
    }

    public async Task<bool> ChangePassword(long userId, ChangePasswordDto dto)
    {
        var response = await _httpService.Post<bool>($"users/{userId}/password", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<Response<bool>> ResetPassword(ResetPasswordDto dto)
    {
        return await _httpService.Post<bool>($"account/reset-password", dto);
    }

    public async Task<IdentityResponse> ResetPassword(IdentityResetPasswordDto dto)
    {
        var responseMessage = await _httpService.PostRaw(ApiRoutes.Auth.ResetPassword(), dto);
        // The raw body is deserialised with Newtonsoft, and a null result becomes an empty
        // IdentityResponse.
        var response = JsonConvert.DeserializeObject<IdentityResponse>(await responseMessage.Content.ReadAsStringAsync()) ?? new IdentityResponse();

        // A failed status with no reported errors gets a generic entry under a fresh object key,
        // so callers checking Errors always see something on failure.
        if (!responseMessage.IsSuccessStatusCode && !response.Errors.Any())
        {
            response.Errors[new object()] = new List<string> { "Unknown Error" };
        }

        return response;
    }

    public async Task<EditProfileDto> GetProfileForEdit(long userId)
    {
        var response = await _httpService.Get<EditProfileDto>($"users/{userId}/edit", true);
        return response.Content;
    }

    public async Task<bool> EditProfile(long userId, EditProfileDto dto)
    {
        var response = await _httpService.Post<bool>($"users/{userId}/edit", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> ConfirmEmail(ConfirmEmailDto dto)
    {
        var response = await _httpService.Post<bool>($"users/confirm-email", dto);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<bool> AcceptCompanyInvite(long companyMembershipId, string authCode)
    {
        var response = await _httpService.Get<bool>($"account/accept-company-invite?companyMembershipId={companyMembershipId}&authCode={authCode}", true);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    public async Task<string?> PreUserAcceptCompanyInvite(long companyMembershipId, string authCode)
    {
        var response = await _httpService.Get<string>($"account/pre-user-accept-company-invite?companyMembershipId={companyMembershipId}&authCode={authCode}", true);
        _errorService.HandleAnyErrors(response);

        // The null-conditional yields null if the HTTP service returns no response object.
        return response?.Content;
    }

    public async Task<Response<SetPasswordDto>> PreUserGetSetPasswordAuthCode(long companyMembershipId, string authCode)
    {
        var response = await _httpService.Get<SetPasswordDto>($"account/pre-user-get-set-password-authcode?companyMembershipId={companyMembershipId}&authCode={authCode}", true);
        _errorService.HandleAnyErrors(response);

        return response;
    }

    public async Task<long> AcceptCompanyAdmin(long companyMembershipId, string authCode)
    {
        var response = await _httpService.Get<long>($"account/accept-company-admin?companyMembershipId={companyMembershipId}&authCode={authCode}", true);
        _errorService.HandleAnyErrors(response);

        return response.Content;
    }

    private void OnAuthenticationStateChanged(Task<AuthenticationState> task)
    {
        Log.Debug("Authentication state changed");
        // The cache is cleared synchronously, before the new state is awaited, so any lookup made
        // in between fetches again rather than reading the previous user.
        _cachedUser = null;

        OnAuthenticationStateChangedAsync(task).FireForgetSafely();
    }

    private async Task OnAuthenticationStateChangedAsync(Task<AuthenticationState> task)
    {
        try
        {
            var user = await task;

            // The property pattern needs a non-null identity, so a missing identity does not count
            // as a log-off.
            if (user?.User.Identity is {IsAuthenticated: false})
            {
                UserLoggedOff?.Invoke(this, EventArgs.Empty);
            }
        }
        catch (Exception ex)
        {
            // Errors from awaiting the new state are logged, not rethrown.
            Log.Error(ex, ex.Message);
        }
    }

    public async Task<Response<bool>> UpdateEmailSubscription(BriroBex.Portable.Common.Enums.UpdateEmailSubscriptionDto dto)
    {
        var response = await _httpService.Post<bool>($"update-email-subscription", dto);

        _errorService.HandleAnyErrors(response);

        return response;
    }

    private class CachedUserInfo
    {
        /// <summary>
        /// May be null, to record that the last lookup produced no user.
        /// </summary>
        public UserInfoDto UserInfoDto { get; set; }
    }
}
