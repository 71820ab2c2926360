/*
 * Route-only kiosk page for the privacy policy, reachable under kiosk and check-in paths in
 * lowercase and capitalised forms; it holds only the two route values.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk;

[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/privacy")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/privacy")]
[Route("/Kiosk/{PropertyId:long}/{AuthCode}/PrivacyPolicy")]
[Route("/CheckIn/{PropertyId:long}/{AuthCode}/PrivacyPolicy")]
public partial class PrivacyPolicy
{
    [Parameter]
    public long PropertyId { get; set; }
    [Parameter]
    public string AuthCode { get; set; }
}
