using System.Collections.Generic;

namespace BriroBex.Portable.Common.Constants;

/// <summary>
/// Job titles offered as suggestions when a user types theirs.
/// </summary>
public static class JobTitleConstants
{
    public static readonly IReadOnlyList<string> JobTitles =
    [
        "Owner", "Director", "General Manager", "Manager", "Property Manager", "Farm Manager", "Operations Manager",
        "Health and Safety Manager", "Supervisor", "Team Leader", "Administrator", "Office Manager", "Agent",
        "Consultant", "Contractor", "Employee", "Technician", "Veterinarian", "Other"
    ];
}
