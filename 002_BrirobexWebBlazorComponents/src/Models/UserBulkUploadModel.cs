/*
 * Groups an uploaded file with a RegistrationType and a UserRegistrationReferral value.
 * FileUploadModel starts null and must be assigned.
 */
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models.Properties.Files;

namespace Brirobex.WebBlazor.Components.Models;

public class UserBulkUploadModel
{
    public FileUploadModel FileUploadModel { get; set; } = null!;
    public RegistrationType RegistrationType { get; set; }
    public UserRegistrationReferral Referral { get; set; }
}
