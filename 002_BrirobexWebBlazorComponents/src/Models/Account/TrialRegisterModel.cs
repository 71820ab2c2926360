/*
 * Trial sign-up form model that combines user, contact and company details with a Recaptcha
 * reference and its response. Role, Industry and PropertyCount are lists that start empty rather
 * than null and can hold several selected enum values. OtherRole and OtherIndustry hold free text
 * alongside them.
 */
namespace Brirobex.WebBlazor.Components.Models.Account
{
    using System.Collections.Generic;
    using ErrorHandling;
    using BriroBex.Portable.Common.Enums.Companies;

    public class TrialRegisterModel
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhonePrefix { get; set; }

        public string PhoneNumber { get; set; }

        public string CompanyName { get; set; }

        public List<CompanyCreatorRole> Role { get; set; } = new();

        public string OtherRole { get; set; }

        public List<CompanyIndustry> Industry { get; set; } = new();

        public string OtherIndustry { get; set; }

        public List<CompanyPropertiesCount> PropertyCount { get; set; } = new();

        public Recaptcha RecaptchaRef { get; set; }
        public string RecaptchaResponse { get; set; }
        public bool AgreedToMarketingEmails { get; set; }
        public string ProtectedData { get; set; }
    }
}
