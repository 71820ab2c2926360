/*
 * Prepares image lists for saving. New images are sent with bytes fetched from their Uri, and
 * existing ones are sent with only their id and sequence.
 */
using Portable.Dtos;
using Portable.Dtos.Images;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class ImageDtoExtensions
    {
        public static async Task<ImageToAddDto> ToImageToAddDto(this ImageDto image)
        {
            return new()
            {
                Image = await image.Uri.ToByteArray(),
                Sequence = image.Sequence
            };
        }

        public static async Task<List<ImageToAddDto>> ToImageToAddDtoList(this IEnumerable<ImageDto> images)
        {
            List<ImageToAddDto> imagesToAdd = new();

            // Each image is awaited before the next starts, so the fetches run one after another
            // and the result keeps the input order.
            foreach (ImageDto image in images)
            {
                imagesToAdd.Add(await image.ToImageToAddDto());
            }

            return imagesToAdd;
        }

        public static List<ImageToUpdateDto> ToImageToUpdateDtoList(this IEnumerable<ImageDto> images)
        {
            // This reads no image data, so unlike the add path it needs no await.
            return images.Select(i => new ImageToUpdateDto
            {
                Id = i.Id,
                Sequence = i.Sequence
            })
                .ToList();
        }
    }
}
