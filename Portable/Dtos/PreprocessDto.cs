/*
 * Carries a name, a public flag and raw file bytes to preprocess.
 */
namespace Portable.Dtos;

public class PreprocessDto
{
    public string Name { get; set; }
    public bool IsPublic { get; set; }
    public byte[] NewFileData { get; set; }
}
