/*
 * Carries a file name with its raw bytes for upload.
 */
namespace Portable.Dtos;

public class FileUploadDto
{
    public string Name { get; set; }
    public byte[] Data { get; set; }
}
