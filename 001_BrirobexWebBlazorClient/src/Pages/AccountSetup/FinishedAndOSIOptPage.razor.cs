/*
 * Shows the finished screen for the biosecurity choice, using an integer Type and an optional
 * CompanyName read from the query string. OnInitialized sets IsFinished on the cascaded
 * RegisterLayout. OnParametersSetAsync turns Type into a FinishedType only when it differs from
 * the last value seen. The render tree then passes that enum and the company name to
 * FinishedAndOsiOpt.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(RegisterLayout))]
[Route("/Setup/Finished/Biosecurity")]
public class FinishedAndOsiOptPage : ComponentBase
{
    [CascadingParameter]
    public RegisterLayout Layout { get; set; } = default!;
    
    [Parameter]
    [SupplyParameterFromQuery]
    public int Type { get; set; }

    /// <summary>
    /// Holds the last Type value that was handled and starts at 0. A query Type of 0, or a missing
    /// one, never enters the change branch, so _finishedType keeps its default zero value.
    /// </summary>
    private int _type;
    private FinishedType _finishedType;
    protected override void OnInitialized()
    {
        Layout.IsFinished = true;
    }

    [Parameter]
    [SupplyParameterFromQuery]
    public string? CompanyName { get; set; }
    protected override async Task OnParametersSetAsync()
    {
        if (_type != Type)
        {
            _type = Type;
            // An enum cast does not check its value, so an integer with no named member still
            // passes through unchanged.
            _finishedType = (FinishedType)_type;
            // We need to await this otherwise invoking this async function will just get discarded and the page won't be updated
            await InvokeAsync(StateHasChanged);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Finished);
        builder.CloseComponent();

        builder.OpenComponent<FinishedAndOsiOpt>(2);
        builder.AddComponentParameter(3, "Type", _finishedType);
        builder.AddComponentParameter(4, "RequestingToJoinCompanyName", CompanyName);
        builder.CloseComponent();
    }
}
