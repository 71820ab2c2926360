/*
 * A user's id, first and last names and profile image; UserInfoDto extends it.
 */
using Portable.Dtos.Images;

namespace Portable.Dtos.User;

public class BasicUserProfileDto
{
    public long UserId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public ImageDto ProfileImage { get; set; }
}
