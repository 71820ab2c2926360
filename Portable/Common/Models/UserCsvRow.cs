namespace BriroBex.Portable.Common.Models;

/// <summary>
/// One user to invite, as a row of the invite CSV file.
/// </summary>
public class UserCsvRow
{
    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }
}
