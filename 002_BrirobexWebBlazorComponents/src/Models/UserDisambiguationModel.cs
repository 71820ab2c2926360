/*
 * Holds an optional email address, full name and company name for a user.
 */
namespace Brirobex.WebBlazor.Components.Models;

public class UserDisambiguationModel
{
    public string? EmailAddress { get; set; }
    public string? FullName { get; set; }
    public string? CompanyName { get; set; }
}
