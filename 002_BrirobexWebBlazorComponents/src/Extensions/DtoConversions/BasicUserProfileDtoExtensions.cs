/*
 * Builds a display profile model from a user profile DTO, taking the display name from the DTO's
 * FullName helper.
 */
using Portable.Dtos.User;
using Serilog;
using Portable.Dtos.Extensions;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class BasicUserProfileDtoExtensions
{
    public static BasicUserProfileModel ToModel(this BasicUserProfileDto dto)
    {
        // A null DTO is logged as an error but not thrown; the caller gets a placeholder with only
        // the display name set, so UserId and ProfileImage keep their defaults.
        if (dto is null)
        {
            Log.Logger.Error("Null BasicUserProfileDto. Returning an empty BasicUserProfileModel, but BasicUserProfileDto should not be null");
            return new BasicUserProfileModel()
            {
                UserDisplayName = "No User",
            };
        }
        
        return new BasicUserProfileModel()
        {
            UserId = dto.UserId,
            UserDisplayName = dto.FullName(),
            ProfileImage = dto.ProfileImage,
        };
    }
}
