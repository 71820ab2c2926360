/*
 * Holds the parameters of a checkbox component: an Agreed flag and its AgreedChanged callback, the
 * pair two-way binding uses.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Constants;
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Components.Forms;

public partial class AgreeToMarketingCheckbox
{
    [Parameter]
    public bool Agreed { get; set; }
    
    [Parameter]
    public EventCallback<bool> AgreedChanged { get; set; }
}
