/*
 * Renders a fixed splash screen: a full container div holding the packaged splash logo image,
 * emitted as one static markup block.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brirobex.WebBlazor.Components.Layouts
{
    public class BrirobexSplashScreen : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div class=\"splash-screen\"><img class=\"splash-screen-logo\" src=\"_content/Brirobex.WebBlazor.Components/images/brirobex_splash.svg\" alt=\"Brirobex Splash Logo\"></div>");
        }
    }
}
