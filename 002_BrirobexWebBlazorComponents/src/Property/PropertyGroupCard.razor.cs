/*
 * Parameters for a card that shows one property group. The parent supplies the group data and a
 * click callback.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Property;

public partial class PropertyGroupCard : ComponentBase
{
    [Parameter]
    public PropertyGroupCardDto Group { get; set; }

    [Parameter]
    public EventCallback OnCardClicked { get; set; }
}
