using System.Collections.Generic;

namespace Portable.Dtos.BulkUpload;

/// <summary>What a users bulk upload did: how many users it added, and why each other row was skipped.</summary>
public class UserBulkUploadStatDto
{
    public int UsersAdded { get; set; }
    public List<string> Errors { get; set; } = new();
}
