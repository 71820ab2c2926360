/*
 * Carries two flags: one for the kiosk feature and one for the who-are-you-here-to-see step.
 */
namespace Portable.Dtos.Kiosk;

public class KioskStateFlowDto
{
    public bool KioskFeatureEnabled { get; set; }
    public bool WhoAreYouHereToSeeEnabled { get; set; }
}
