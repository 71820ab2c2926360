/*
 * Kiosk and check-in page that shows a property's rules. On startup it loads the rules for the
 * route's property id and auth code. Helper members derive image layout and rule rows from the
 * loaded rules. Acknowledging marks the current kiosk user as having seen the rules, then moves to
 * check-in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Models.Properties.Rules;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebShared.Enums;
using Portable.Dtos.FarmContent;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk;

[Layout(typeof(KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/rules")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/rules")]
[Route("/Kiosk/{PropertyId:long}/{AuthCode}/PropertyRules")]
[Route("/CheckIn/{PropertyId:long}/{AuthCode}/PropertyRules")]
public partial class PropertyRules : ComponentBase
{
    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public string AuthCode { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IKioskContentService KioskContentService { get; set; } = null!;
    [Inject] private IKioskService KioskService { get; set; } = null!;

    private PropertyRulesDto? _propertyRulesDto;

    /// <summary>
    /// A file counts as an image when it has a link and its id does not end in ".pdf". The check is
    /// case-sensitive, so ".PDF" still counts as an image. This needs the rules to have loaded
    /// first.
    /// </summary>
    private bool DisplayImage1 => _propertyRulesDto!.File1Link != null && Path.GetExtension(_propertyRulesDto.File1Id) != ".pdf";
    private bool DisplayImage2 => _propertyRulesDto!.File2Link != null && Path.GetExtension(_propertyRulesDto.File2Id) != ".pdf";
    /// <summary>
    /// Two images get 6 columns each, half of a 12-column row. One image or none gets 12.
    /// </summary>
    private int ImageSize => DisplayImage1 && DisplayImage2 ? 6 : 12;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _propertyRulesDto = await KioskContentService.GetPropertyRulesDtoById(PropertyId.ToString(), AuthCode);
        await InvokeAsync(StateHasChanged);
    }

    private List<List<string>> SplitRules()
    {
        List<List<string>> groupedRules = new();

        // Each rule becomes a two-item list, with the text at index 0 and the hyperlink at index
        // 1, kept in model order.
        var rules = _propertyRulesDto!.ToModel().Rules;

        foreach (IEditablePropertyRuleModel rule in rules)
            groupedRules.Add(new List<string> { rule.Text, rule.Hyperlink });

        return groupedRules;
    }

    private bool _loadingAcknowledge;

    private void AcknowledgeRules()
    {
        _loadingAcknowledge = true;
        // CurrentUser must be set before acknowledging.
        KioskService.CurrentUser!.HasViewedRulesInCurrentSession = true;

        // With BaseUrl "kiosk" and PropertyId 42, this goes to /kiosk/42/{AuthCode}/checkin.
        NavigationManager.NavigateTo(
            $"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/checkin",
            forceLoad: false,
            replace: false
        );
    }
}
