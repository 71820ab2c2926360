/*
 * Describes a user before deletion: identity and contact details, roles as one string,
 * registration source, confirmation and terms flags, company and property counts by role, and
 * whether deletion may go ahead.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.SystemMaintenance;

public class DeleteUserConfirmationDto
{
    public long UserId { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Roles { get; set; }
    public RegistrationType RegisteredFrom { get; set; }
    public bool HasConfirmedEmail { get; set; }
    public bool HasAgreedToTermsAndConditions { get; set; }
    public int NumberOfCompanies { get; set; }
    public int NumberOfAdminCompanies { get; set; }
    public int NumberOfPropertiesAdmin { get; set; }
    public int NumberOfPropertiesBilling { get; set; }
    public int NumberOfPropertiesMember { get; set; }
    public bool CanDelete { get; set; }
    /// <summary>
    /// NotFound, NotFoundTerm and AlreadyDeleted report lookup outcomes alongside the user fields.
    /// </summary>
    public bool NotFound { get; set; }
    public string NotFoundTerm { get; set; }
    public bool AlreadyDeleted { get; set; }
}
