/*
 * Converts a disambiguation DTO into a display model, or returns null for null input.
 */
using System.Collections.Immutable;
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class UserWithCompanyDtoExtensions
    {
        public static UserDisambiguationModel ToModel(this UserDisambiguationDto dto)
        {
            if (dto == null)
                return null;

            // FullName joins first and last name with one space; a null part becomes empty, so a
            // missing last name leaves a trailing space.
            return new UserDisambiguationModel()
            {
                EmailAddress = dto.EmailAddress,
                FullName = dto.FirstName + " " + dto.LastName,
                CompanyName = dto.CompanyName
            };
        }
    }
}
