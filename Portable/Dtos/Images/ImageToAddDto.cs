/*
 * Carries the raw bytes of a new image with its sequence position.
 */
namespace Portable.Dtos.Images;

public class ImageToAddDto
{
    public byte[] Image { get; set; }
    public int Sequence { get; set; }
}
