using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.Legal;

public class Version : ComponentBase
{
    [Inject] private ISettings Settings { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudText>(0);
        builder.AddComponentParameter(1, "Typo", MudBlazor.Typo.caption);
        builder.AddComponentParameter(2, "Style", "color: var(--web-harvest-midnight-200)");
        // The year comes from the local clock on each render. The version is read from the
        // assembly that defines the runtime type, so it reflects this component library rather
        // than the host app.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
            text.AddContent(4, $"{Resource.Brirobex} © {System.DateTime.Now.Year} - v{GetType().Assembly.GetName().Version} {Settings.EnvironmentServerNumber}")));
        builder.CloseComponent();
    }
}
