/*
 * Kiosk page for checking in by phone; it only binds the property id and auth code from its route,
 * and the long constraint rejects non-numeric ids.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Client.Pages.CheckInLink;

[Route("/checkin/{PropertyId:long}/{AuthCode}/checkin/phone")]
[Layout(typeof(KioskLayout))]
public partial class CheckInViaPhone
{
    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public string AuthCode { get; set; } = null!;
}
