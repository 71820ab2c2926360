/*
 * Holds registration progress: whether it has started, the current RegisterModel, the typed
 * referral and the completed setup step. RegistrationStarted and CurrentModel are read-only here,
 * while StartRegistration takes the referral as a plain string.
 */
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models.Account;
using Portable.Dtos.Authentication;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface IRegistrationState
    {
        bool RegistrationStarted { get;  }
        RegisterModel CurrentModel { get;  }
        UserRegistrationReferral Referral { get; set; }

        void StartRegistration(string referral);

        AccountSetupCompletedStep CompletedStep { get; set; }

        void SetDetailsFromWebAuthenticatorResponse(WebAuthenticatorResponse webAuthenticatorResponse);
    }
}
