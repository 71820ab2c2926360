/*
 * Carries an existing image's id with a sequence value and no image bytes.
 */
namespace Portable.Dtos.Images;

public class ImageToUpdateDto
{
    public long Id { get; set; }
    public int Sequence { get; set; }
}
