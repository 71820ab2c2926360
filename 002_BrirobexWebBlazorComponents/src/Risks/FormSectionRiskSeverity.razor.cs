/*
 * Lets the user set a risk's likelihood and potential harm on a bound RiskModel. Each handler
 * writes the chosen value into the same instance the parent passed in, then raises RiskChanged
 * with that instance. The option lists are built once per type from the enums without their Null
 * members, and likelihoods are shown in reverse declaration order.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Chips;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class FormSectionRiskSeverity : ComponentBase {
    // Constants
    private readonly static List<RiskLikelihood> RiskLikelihoods = Enum.GetValues<RiskLikelihood>().Where(rl => rl != RiskLikelihood.Null).Reverse().ToList();
    /// <summary>
    /// Harm options keep the enum's declaration order.
    /// </summary>
    private readonly static List<RiskPotentialHarm> RiskPotentialHarmOptions = Enum.GetValues<RiskPotentialHarm>().Where(harm => harm != RiskPotentialHarm.Null).ToList();

    // Parameters
    [Parameter]
    public RiskModel Risk { get; set; }
    [Parameter]
    public EventCallback<RiskModel> RiskChanged { get; set; }

    // Event handlers
    private async Task OnRiskLikelihoodChanged(RiskLikelihood likelihood) {
        // Risk must be non-null here.
        Risk.Likelihood = likelihood;
        await RiskChanged.InvokeAsync(Risk);
    }
    private async Task OnRiskPotentialHarmChanged(RiskPotentialHarm potentialHarm) {
        Risk.PotentialHarm = potentialHarm;
        await RiskChanged.InvokeAsync(Risk);
    }
}
