using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup
{
    [Layout(typeof(SetupLayout))]
    [Route("/Setup/ClaimProperties")]
    public partial class SetupClaimPropertiesPage : ComponentBase
    {
    }
}
