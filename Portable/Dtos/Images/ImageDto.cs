/*
 * Describes a stored image by its id, a link and a sort sequence.
 */
namespace Portable.Dtos.Images;

public class ImageDto
{
    public long Id { get; set; }
    public string Uri { get; set; }
    public int Sequence { get; set; }
}
