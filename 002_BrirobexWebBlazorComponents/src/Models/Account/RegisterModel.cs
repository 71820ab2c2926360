/*
 * Registration form model that keeps a single Fullname and derives first and last names from it;
 * Referral starts as Unknown.
 */
namespace Brirobex.WebBlazor.Components.Models.Account
{
    using System.Linq;
    using BriroBex.Portable.Common.Enums;
    using BriroBex.Portable.Common.Extensions;

    public class RegisterModel
    {
        public string Fullname { get; set; }

        /// <summary>
        /// Splits on single spaces, so "Ann Marie Lee" gives "Ann" and "Marie Lee"; a null Fullname
        /// gives empty strings, and a leading space gives an empty FirstName.
        /// </summary>
        public string FirstName => this.Fullname?.Split(' ').FirstOrDefault() ?? string.Empty;
        public string LastName => this.Fullname?.Split(' ').Skip(1).StringJoin(' ') ?? string.Empty;
        public string Email { get; set; }
        public string PhonePrefix { get; set; }

        public string PhoneNumber { get; set; }
        public string Password { get; set; }

        public string JobTitle { get; set; }

        public bool AgreedToMarketingEmails { get; set; }
        public string ProtectedData { get; set; }

        public UserRegistrationReferral Referral { get; set; } = UserRegistrationReferral.Unknown;
    }
}
