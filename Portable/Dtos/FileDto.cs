/*
 * Carries a file name with its content held as a string, not as bytes.
 */
namespace Portable.Dtos;

public class FileDto
{
    public string FileName { get; set; }
    public string Bytes { get; set; }
}
