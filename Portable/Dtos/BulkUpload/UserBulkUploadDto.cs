/*
 * Sends a users bulk upload file as raw bytes, with its file name, registration type and referral.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.BulkUpload;

public class UserBulkUploadDto
{
    public string FileName { get; set; }
    public byte[] NewFileData { get; set; }
    public RegistrationType RegistrationType { get; set; }
    public UserRegistrationReferral Referral { get; set; }
}
