/*
 * Describes a stored file by an optional id, its name, path and size.
 */
namespace Portable.Dtos;

public class FileInfoDto
{
    public long? Id { get; set; }
    public string Name { get; set; }
    public string Path { get; set; }
    public long Size { get; set; }
}
