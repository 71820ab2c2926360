/*
 * Turns a roles DTO into a model holding each role's enum name as a string.
 */
using System.Collections.Immutable;
using System.Linq;
using Brirobex.WebBlazor.Components.Models.Users;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions
{
    public static class UserRolesDtoExtensions
    {
        public static UserRolesModel ToModel(this UserRolesDto dto)
        {
            var model = new UserRolesModel();

            // A null DTO yields an empty model instead of null, unlike the other converters.
            if (dto == null)
            {
                return model;
            }

            model.Roles = dto.Roles.Select(role => role.ToString()).ToList();

            return model;
        }
    }
}
