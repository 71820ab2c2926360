/*
 * Form model with email, first and last name, phone prefix and number, and a marketing-consent
 * flag.
 */
namespace Brirobex.WebBlazor.Components.Models.Account
{
    public class RegisterPreUserModel
    {
        public string Email { get; set; }

        public string FirstName { get; set; }
       
        public string LastName { get; set; }

        public string PhonePrefix { get; set; }

        public string PhoneNumber { get; set; }

        public bool HasAcceptedMarketing { get; set; }
    }
}
