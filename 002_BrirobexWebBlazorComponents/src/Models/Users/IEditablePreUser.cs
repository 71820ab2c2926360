/*
 * Editable contact details for a pre-user: full name, email and a PhoneNumber value.
 */
using GeoJSON.Net.Geometry;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Models.Users;

public interface IEditablePreUser
{
    string FullName { get; set; }
    string Email { get; set; }
    PhoneNumber PhoneNumber { get; set; }
}
