namespace Portable.Dtos.BulkUpload;

public class UserBulkUploadStatDto
{
}
