/*
 * Builds a file model whose download URL comes from a format template supplied by the caller.
 */
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class FileInfoDtoExtensions
    {
        public static FileModel ToModel(this FileInfoDto dto, long parentId, string urlFormatTemplate)
        {
            return new FileModel
            {
                Id = dto.Id,
                Name = dto.Name,
                Path = dto.Path,
                Url = string.Format(urlFormatTemplate, parentId, dto.Path),
                Size = dto.Size
            };
        }
    }
}
