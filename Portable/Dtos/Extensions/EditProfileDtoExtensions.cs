using Portable.Dtos.Account;

namespace Portable.Dtos.Extensions;

public static class EditProfileDtoExtensions
{
    /// <summary>
    /// A separate object with the same values; the profile image is shared, not copied.
    /// </summary>
    public static EditProfileDto Copy(this EditProfileDto dto)
    {
        return new EditProfileDto
        {
            FirstName = dto.FirstName,
            LastName = dto.LastName,
            SelectedPhonePrefix = dto.SelectedPhonePrefix,
            PhoneNumber = dto.PhoneNumber,
            ProfileImage = dto.ProfileImage,
            ImageAction = dto.ImageAction,
            GetTaskAssignmentEmails = dto.GetTaskAssignmentEmails,
            GetWeeklyVisitorReportsEmailed = dto.GetWeeklyVisitorReportsEmailed,
            UserIsPropertyAdmin = dto.UserIsPropertyAdmin,
        };
    }

    /// <summary>
    /// True when every editable value is the same; the image counts as changed by its action.
    /// </summary>
    public static bool IsEqual(this EditProfileDto dto, EditProfileDto other)
    {
        if (other is null)
        {
            return false;
        }

        return dto.FirstName == other.FirstName
               && dto.LastName == other.LastName
               && dto.SelectedPhonePrefix == other.SelectedPhonePrefix
               && dto.PhoneNumber == other.PhoneNumber
               && dto.ImageAction == other.ImageAction
               && dto.GetTaskAssignmentEmails == other.GetTaskAssignmentEmails
               && dto.GetWeeklyVisitorReportsEmailed == other.GetWeeklyVisitorReportsEmailed;
    }
}
