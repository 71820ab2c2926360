using Brirobex.WebBlazor.Components.Models.Companies;
using Portable.Dtos;
using Portable.Dtos.Account;
using Portable.Dtos.Account.Identity;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;


namespace Brirobex.WebBlazor.Components.Services
{
    public interface IUserService
    {
        /// <summary>
        /// Signals that the user has changed.
        /// </summary>
        event EventHandler<UserInfoDto> UserChanged;
        
        /// <summary>
        /// Signals that the user is no longer logged in.
        /// </summary>
        event EventHandler UserLoggedOff;

        /// <summary>
        /// A flag to indicate to child components that they should show or hide the already signed in popup.
        /// Typically shown when a user shows up at a sign-in page whilst already logged in.
        /// </summary>
        bool ShowLoggedInPopup { get; set; }

        /// <summary>
        /// Gets the currently logged in user.
        /// </summary>
        /// <param name="forceRefresh">Set to true to not uses a cached copy of the logged in user and retrieves it from the server.</param>
        /// <returns></returns>
        Task<UserInfoDto?> GetLoggedInUserAsync(bool forceRefresh = false);

        /// <summary>
        /// This will refresh the cache copy of the logged in user
        /// </summary>
        Task RefreshCachedUser();

        /// <summary>
        /// Changes which company is active for the logged in user.
        /// </summary>
        Task SetActiveCompanyAsync(long companyId);

        /// <summary>
        /// This will find the logged in user and their active company and refresh the cache if the active company does not match companyId. This is useful when you have component that a user could access that sets the active company, but that navigation
        /// doesn't go through a component that does this.
        /// </summary>
        /// <param name="companyId">The active company id.</param>
        /// <returns></returns>
        Task EnsureLoggedInUserActiveCompanyMatches(long companyId);

        /// <summary>
        /// Accepts either a user id or an email in the one string.
        /// </summary>
        Task<Response<bool>> SetUserToAccess(string userIdOrEmailToGhost);

        Task<List<PropertyTextDto>> GetPropertiesForUser();

        Task<List<PropertyIndustryIdDto>> GetPropertiesWithIndustryIdsForUser();

        Task<PreUserDto> GetPreUser(long id, string authCode);
        /// <summary>
        /// Needs the same id and auth code pair used to fetch the pre user.
        /// </summary>
        Task<Response<RegisterResponseDto>> CompletePreUserRegistration(long preUserId, string authCode, CompleteRegistrationDto dto);

        Task<Response<NoContentResponse>> GetResetPasswordLink(ForgotPasswordDto dto);

        Task<bool> ChangePassword(long userId, ChangePasswordDto dto);

        /// <summary>
        /// Two overloads differ only by DTO namespace; the Identity one returns an
        /// IdentityResponse.
        /// </summary>
        Task<Response<bool>> ResetPassword(Portable.Dtos.Account.ResetPasswordDto dto);
        
        Task<IdentityResponse> ResetPassword(Portable.Dtos.Account.Identity.ResetPasswordDto dto);

        Task<EditProfileDto> GetProfileForEdit(long userId);

        Task<bool> EditProfile(long userId, EditProfileDto dto);

        Task<bool> ConfirmEmail(ConfirmEmailDto dto);

        Task<bool> AcceptCompanyInvite(long companyMembershipId, string authCode);

        /// <summary>
        /// Returns a string, unlike the bool from AcceptCompanyInvite.
        /// </summary>
        Task<string> PreUserAcceptCompanyInvite(long companyMembershipId, string authCode);

        Task<Response<SetPasswordDto>> PreUserGetSetPasswordAuthCode(long companyMembershipId, string authCode);

        /// <summary>
        /// Returns a long rather than a bool.
        /// </summary>
        Task<long> AcceptCompanyAdmin(long companyMembershipId, string authCode);

        Task<Response<bool>> UpdateEmailSubscription(UpdateEmailSubscriptionDto dto);
    }
}
