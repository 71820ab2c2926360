/*
 * Holds trial registration state: a settable started flag, the current TrialRegisterModel, and a
 * method to fill details from an SSO response.
 */
using Brirobex.WebBlazor.Components.Models.Account;
using Portable.Dtos.Authentication;

namespace Brirobex.WebBlazor.Components.Services
{
    public interface ITrialRegistrationState
    {
        bool RegistrationStarted { get; set; }
        TrialRegisterModel CurrentModel { get; }
        void SetDetailsFromWebAuthenticatorResponse(WebAuthenticatorResponse response);
    }
}
