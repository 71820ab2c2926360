/*
 * Code-behind for a table of one contact's properties, taking the contact model, edit and delete
 * callbacks, an industry label and the search text from its parent. It turns each property row
 * into a numeric status and decides whether that row passes the current search.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.OSI
{
    public partial class ContactPropertiesTable
    {
        [Parameter]
        public OsiPropertyContactModel ContactModel { get; set; }

        [Parameter]
        public Action<OsiPropertyOrSuggestedPropertyDto> OpenConfirmDelete { get; set; }
        [Parameter]
        public Action<OsiPropertyOrSuggestedPropertyDto> OpenEdit { get; set; }
        [Parameter]
        public string IndustryIdNameOrNull { get; set; }
        [Parameter]
        public string SearchString { get; set; }

        /// <summary>
        /// Yields 0 for a suggested (not real) property, 1 for a real one without recording, and 2
        /// for a real one with recording enabled.
        /// </summary>
        private int GetPropertyStatus(OsiPropertyOrSuggestedPropertyDto propertyDto)
        {
            if (propertyDto.IsRealProperty)
            {
                if (propertyDto.IsRecordingEnabled)
                    return 2;
                else
                    return 1;
            }
            else
                return 0;
        }

        private bool Filter(OsiPropertyOrSuggestedPropertyDto property)
        {
            // If the search already matched the contact, or there is no search text, every
            // property row is shown.
            if (ContactModel.SearchMatchesOnContact || string.IsNullOrWhiteSpace(SearchString))
                return true;

            // Otherwise a row is kept when its name, address or industry id matches the search
            // text.
            return property.Name.MatchesFilter(SearchString) ||
                property.Address.MatchesFilter(SearchString) ||
                property.IndustryId.MatchesFilter(SearchString);
        }
    }
}
