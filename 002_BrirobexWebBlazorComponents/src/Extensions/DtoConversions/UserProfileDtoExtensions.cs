/*
 * Converts user profiles between DTO and model; the model holds one display name, which ToDto
 * splits back into first and last name.
 */
using System;
using System.Collections.Immutable;
using Brirobex.WebBlazor.Components.Models;
using Portable.Dtos.Extensions;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class UserProfileDtoExtensions
    {
        public static UserProfileModel ToModel(this UserProfileDto dto)
        {
            if (dto == null)
                return null;

            return new()
            {
                UserId = dto.UserId,
                UserDisplayName = dto.FullName(),
                Email = dto.Email,
                ProfileImage = dto.ProfileImage,
            };
        }

        /// <summary>
        /// Requires a non-null UserDisplayName, since SplitFullName calls IndexOf on it directly.
        /// </summary>
        internal static UserProfileDto ToDto(this UserProfileModel model)
        {
            if (model == null)
                return null;

            (var firstName, var lastName) = model.UserDisplayName.SplitFullName();

            return new()
            {
                UserId = model.UserId,
                FirstName = firstName,
                LastName = lastName,
                Email = model.Email,
                ProfileImage = model.ProfileImage
            };
        }

        /// <summary>
        /// Splits at the first space: 'First Middle Last' gives 'First' and 'Middle Last'. A name
        /// with no space, or one starting with a space, is kept whole as the first name with an
        /// empty last name. 'First ' gives 'First' and an empty last name.
        /// </summary>
        private static (string FirstName, string LastName) SplitFullName(this string fullName)
        {
            var firstName = fullName;
            var lastName = "";
            var idx = fullName.IndexOf(' ');
            if (idx > 0)
            {
                firstName = fullName.Substring(0, idx);
                if(fullName.Length > idx + 1)
                {
                    lastName = fullName.Substring(idx + 1);
                }
            }

            return (firstName, lastName);
        }
    }
}
