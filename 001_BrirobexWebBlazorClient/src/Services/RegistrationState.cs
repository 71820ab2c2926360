/*
 * Holds one in-progress sign-up in memory. StartRegistration resets the completed step and
 * replaces the model, SetDetailsFromWebAuthenticatorResponse copies identity data from an external
 * sign-in into that model, and Referral reads and writes straight through to it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.Forms;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models.Account;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos;
using Portable.Dtos.Authentication;
using WebAuthenticatorResponse = Portable.Dtos.Authentication.WebAuthenticatorResponse;

namespace Brirobex.WebBlazor.Client.Services;

public class RegistrationState : IRegistrationState
{
    public bool RegistrationStarted { get; private set; }

    /// <summary>
    /// A referral set here before StartRegistration is lost, because that call replaces
    /// CurrentModel.
    /// </summary>
    public UserRegistrationReferral Referral
    {
        get { return CurrentModel.Referral; }
        set { CurrentModel.Referral = value; }
    }

    public void StartRegistration(string referral)
    {
        CompletedStep = AccountSetupCompletedStep.None;
        RegistrationStarted = true;
        CurrentModel = new RegisterModel();
        SetReferralFromString(referral);
    }

    private void SetReferralFromString(string referral)
    {
        // Enum.TryParse matches member names case-sensitively and also accepts numeric text; text
        // that does not match keeps the new model's default referral.
        if (referral != null && Enum.TryParse(referral, out UserRegistrationReferral referralEnum))
        {
            CurrentModel.Referral = referralEnum;
        }
    }

    public AccountSetupCompletedStep CompletedStep { get; set; }

    public void SetDetailsFromWebAuthenticatorResponse(WebAuthenticatorResponse webAuthenticatorResponse)
    {
        // A failed response changes nothing, so any details set earlier stay in place.
        if(!webAuthenticatorResponse.Success)
        {
            return;
        }
        CurrentModel.Email = webAuthenticatorResponse.Email;
        // A null first or last name counts as empty here, so "Ann" with no last name gives "Ann ".
        CurrentModel.Fullname = webAuthenticatorResponse.FirstName + " " + webAuthenticatorResponse.LastName;
        CurrentModel.ProtectedData = webAuthenticatorResponse.ProtectedData;
    }

    /// <summary>
    /// Created at construction so that Referral works before StartRegistration is ever called.
    /// </summary>
    public RegisterModel CurrentModel { get; private set; } = new RegisterModel();
}
