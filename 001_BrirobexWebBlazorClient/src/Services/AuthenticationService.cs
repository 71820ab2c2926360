/*
 * Signs users in and out through the server's auth endpoints and keeps the client's authentication
 * state in step. A successful login or a logout refreshes the state provider, and a login also
 * tells the user service to show its logged-in popup. A password login counts as successful when
 * the returned DTO says so, and a link login when the server returns true. Logout also clears two
 * analytics sessions through JavaScript wrappers.
 */
#nullable enable

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Client.Auth;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Portable.Dtos.Logon;
using Resources = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Client.Services
{
    public class AuthenticationService : IAuthenticationService
    {        
        private readonly IHttpService _httpService;
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly IJSRuntime _jsRuntime;
        private readonly ISettings _settings;
        private readonly IUserService _userService;

        public AuthenticationService(IHttpService httpService, AuthenticationStateProvider authenticationStateProvider, IJSRuntime jsRuntime, ISettings settings, IUserService userService)
        {
            _httpService = httpService;
            _authenticationStateProvider = authenticationStateProvider;
            _jsRuntime = jsRuntime;
            _settings = settings;
            _userService = userService;
        }

        /// <summary>
        /// The auth state is refreshed only after the server logout call completes. Analytics
        /// clearing runs last, and any exception there is logged as a warning, so logout still
        /// returns normally.
        /// </summary>
        public async Task Logout()
        {
            await _httpService.Post<bool>("auth/logout", null!);
            (_authenticationStateProvider as SimpleAuthenticationStateProvider)!.RefreshState();
            
            // Clear analytics sessions
            try
            {
                // Each wrapper is initialized before its clear call.
                var segmentWrapper = new SegmentAnalyticsWrapper(_jsRuntime, _settings.SegmentWriteKey);
                await segmentWrapper.Init();
                await segmentWrapper.ClearIdentifiedUser();
                    
                var pendoWrapper = new InitializePendoWrapper(_jsRuntime, _settings.Environment);
                await pendoWrapper.Init();
                await pendoWrapper.ClearSession();
            }
            catch (Exception e)
            {
                // Don't care if this fails - probably already logged out, or someone disabled
                // JS.
                Serilog.Log.Warning(e, "Error clearing analytics session on logout");
            }
        }

        /// <summary>
        /// The full response is returned even on failure, so callers can read errors; state is
        /// refreshed only for a succeeded login.
        /// </summary>
        public async Task<Response<LoginResponseDto>> LoginWithPassword(LoginRequestDto loginDto)
        {
            var response = await _httpService.Post<LoginResponseDto>("auth/login/password", loginDto);
            HandleLoginResponse(response);

            return response;
        }

        public async Task<Response<bool>> LoginWithLink(LinkLoginDto linkLoginDto)
        {
            var response = await _httpService.Post<bool>("auth/login/link", linkLoginDto);
            
            if (response.Content)
            {
                Login();
            }

            return response;
        }

        /// <summary>
        /// The URL gets the URL-encoded email plus one method parameter per contact method.
        /// Example: "a b+c" encodes as a+b%2bc, and with no methods the URL holds only the email.
        /// </summary>
        public Task<Response<bool>> SendLoginLink(string email, params ContactMethod[] contactMethods)
        {
            var encodedEmail = HttpUtility.UrlEncode(email);
            var url = $"auth/login/link?email={encodedEmail}";
            
            url = contactMethods.Aggregate(url, (current, method) => current + $"&method={method}");
            return _httpService.Get<bool>(url, checkForFailedCookie: true);
        }

        /// <summary>
        /// A null response, null content or a false flag all count as a failed login.
        /// </summary>
        private void HandleLoginResponse(Response<LoginResponseDto?>? response)
        {
            var loginSucceeded = response?.Content?.LoginSucceeded == true;
            if (loginSucceeded)
            {
                Login();
            }
        }

        /// <summary>
        /// This shared success path is used by both the password and link logins.
        /// </summary>
        private void Login()
        {
            (_authenticationStateProvider as SimpleAuthenticationStateProvider)!.RefreshState();
            _userService.ShowLoggedInPopup = true;
        }
    }
}
