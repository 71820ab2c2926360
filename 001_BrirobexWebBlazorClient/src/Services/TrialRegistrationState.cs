/*
 * Holds the in-progress trial sign-up: one TrialRegisterModel that is filled in place from an
 * external authenticator response, plus a flag that callers set once registration begins.
 */
using Brirobex.WebBlazor.Components.Models.Account;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Authentication;

namespace Brirobex.WebBlazor.Client.Services;

public class TrialRegistrationState : ITrialRegistrationState
{
    public TrialRegisterModel CurrentModel { get; } = new TrialRegisterModel();

    public bool RegistrationStarted { get; set; }

    public void SetDetailsFromWebAuthenticatorResponse(WebAuthenticatorResponse response)
    {
        // A failed response leaves the model untouched and keeps any values from earlier calls.
        if (!response.Success)
        {
            return;
        }

        CurrentModel.Email = response.Email;
        CurrentModel.FirstName = response.FirstName;
        CurrentModel.LastName = response.LastName;
        CurrentModel.ProtectedData = response.ProtectedData;
    }

}
