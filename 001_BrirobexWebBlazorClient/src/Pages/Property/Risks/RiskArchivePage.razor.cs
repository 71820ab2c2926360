/*
 * Shows a property's archived risks as a page with a header and two tabs. The eliminated and
 * dismissed risk tables are each handed the route's PropertyId. The subheader shows the property
 * name, which is loaded whenever parameters are set and is blank until that load finishes. The
 * back button returns to the same property's risks page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Risks;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Property.Risks;

/// <summary>
/// The long constraint means a non-numeric id does not match this route.
/// </summary>
[Route("/properties/{PropertyId:long}/risks/archive")]
[Layout(typeof(MainLayout))]
public class RiskArchivePage : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private IPropertyService PropertyService { get; set; } = null!;
    [Parameter]
    public long PropertyId { get; set; }
    /// <summary>
    /// Starts empty because the first render can run before OnParametersSetAsync completes, so the
    /// subheader is formatted with a blank name until then.
    /// </summary>
    private string _propertyName = "";

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer's diffing can match the same frames
    /// across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column pa-4 pa-lg-8");

        builder.OpenComponent<PageHeader>(2);
        builder.AddComponentParameter(3, "Header", Resource.History);
        builder.AddComponentParameter(4, "BackButtonClicked", EventCallback.Factory.Create(this, GoBack));
        builder.AddComponentParameter(5, "SubHeader", string.Format(Resource.RiskHistoryForX, _propertyName));
        builder.CloseComponent();

        builder.AddMarkupContent(6, "\r\n    ");

        builder.OpenComponent<ViewTabs>(7);
        builder.AddComponentParameter(8, "Class", "pt-4");
        // Each tab's content is a nested RenderFragment, so the tables are built by ViewTab rather
        // than by this method.
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(tabsBuilder =>
        {
            tabsBuilder.OpenComponent<ViewTab>(10);
            tabsBuilder.AddComponentParameter(11, "Name", Resource.Eliminated);
            tabsBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(tabBuilder =>
            {
                tabBuilder.OpenComponent<EliminatedRisksTable>(13);
                tabBuilder.AddComponentParameter(14, "PropertyId", PropertyId);
                tabBuilder.CloseComponent();
            }));
            tabsBuilder.CloseComponent();

            tabsBuilder.AddMarkupContent(15, "\r\n        ");

            tabsBuilder.OpenComponent<ViewTab>(16);
            tabsBuilder.AddComponentParameter(17, "Name", Resource.Dismissed);
            tabsBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(tabBuilder =>
            {
                tabBuilder.OpenComponent<DismissedRisksTable>(19);
                tabBuilder.AddComponentParameter(20, "PropertyId", PropertyId);
                tabBuilder.CloseComponent();
            }));
            tabsBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Runs on each parameter change, so moving to another property id reloads the name.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        var summary = await PropertyService.GetPropertySummaryById(PropertyId);
        // A null summary or name leaves the name null, which string.Format renders as empty text.
        _propertyName = summary?.Name;
    }

    private void GoBack()
    {
        NavigationManager.NavigateTo(PageUrls.Properties.Risks(PropertyId));
    }
}
