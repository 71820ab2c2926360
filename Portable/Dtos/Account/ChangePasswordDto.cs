/*
 * Holds a password change; all three fields are required, and ConfirmPassword must equal
 * NewPassword.
 */
using System.ComponentModel.DataAnnotations;

namespace Portable.Dtos.Account;

public class ChangePasswordDto
{
    [Required]
    public string CurrentPassword { get; set; }
    [Required]
    public string NewPassword { get; set; }
    [Required]
    [Compare(nameof(NewPassword))]
    public string ConfirmPassword { get; set; }
}
