/*
 * Carries profile edits: names, a phone prefix kept apart from the number, an image with the
 * action to take on it, email preferences and UserIsPropertyAdmin.
 */
using Portable.Dtos.Enums;
using Portable.Dtos.Images;

namespace Portable.Dtos.Account;

public class EditProfileDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string SelectedPhonePrefix { get; set; }
    public string PhoneNumber { get; set; }
    public ImageDto ProfileImage { get; set; }
    public ImageProcessingAction ImageAction { get; set; }
    public bool GetTaskAssignmentEmails { get; set; }
    public bool GetWeeklyVisitorReportsEmailed { get; set; }
    public bool UserIsPropertyAdmin { get; set; }
}
