/*
 * Form model with the fields a user fills in to complete an account: password, name, phone prefix
 * and number, job title, marketing consent, referral and ProtectedData.
 */
namespace Brirobex.WebBlazor.Components.Models.Account
{
    using BriroBex.Portable.Common.Enums;

    public class CompleteAccountModel
    {
        public string Password { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string PhonePrefix { get; set; }

        public string JobTitle { get; set; }

        public bool AgreedToMarketing { get; set; }

        public UserRegistrationReferral Referral { get; set; }
        public string ProtectedData { get; set; }
    }
}
