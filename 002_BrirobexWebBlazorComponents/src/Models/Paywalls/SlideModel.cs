/*
 * Record of one slide's image and header, with the body text defaulting to null.
 */
namespace Brirobex.WebBlazor.Components.Models.Paywalls;

public record SlideModel(string SlideImage, string SlideHeader, string SlideBody = null)
{
}
