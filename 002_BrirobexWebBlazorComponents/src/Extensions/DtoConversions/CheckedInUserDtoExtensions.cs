/*
 * Turns a visiting-user DTO into a check-out list entry, copying identity and other visitors and
 * starting every entry unselected.
 */
using Portable.Dtos;
using Brirobex.WebBlazor.Components.Models;

namespace Brirobex.WebBlazor.Components.Extensions.DtoConversions;

public static class CheckedInUserDtoExtensions
{
    public static CheckOutListUserModel ToModel(this VisitingUserDto dto)
    {
        return new CheckOutListUserModel()
        {
            UserId = dto.UserId,
            FirstName = dto.FirstName,
            LastName = dto.LastName,
            IsSelectedToCheckOut = false,
            OtherVisitors = dto.OtherVisitors
        };
    }
}
