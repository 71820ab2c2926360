/*
 * Declares two string parameters, ButtonText and Style, that a parent sets on this notice
 * component; when unset, both stay null.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Portable.Common.Constants;
using Resource = Brirobex.WebBlazor.Components.Resources.Resource;

namespace Brirobex.WebBlazor.Components.Forms;

public partial class ContinueAgreesToTermsAndConditionsNotice
{
    [Parameter]
    public string ButtonText { get; set; }
    
    [Parameter]
    public string Style { get; set; }
}
