/*
 * Bundles the app details and opt page content with an invite email slug and the industry id
 * visibility flag.
 */
namespace Portable.Dtos.Monitor.OsiDetails;

public class OsiDetailsDto
{
    public AppOsiDetailsDto AppOsiDetailsDto { get; set; }
    public BiosecurityOptPageHtmlDto BiosecurityOptPageHtmlDto { get; set; }
    public string InviteEmailSlug { get; set; }
    public bool IndustryIdShownToPropertyAdmins { get; set; }
}
