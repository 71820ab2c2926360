/*
 * Displays a severity rating derived from the likelihood and potential-harm parameters.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class RiskSeverityRating : ComponentBase
{
    [Parameter]
    public RiskLikelihood Likelihood { get; set; }
    
    [Parameter]
    public RiskPotentialHarm PotentialHarm { get; set; }

    /// <summary>
    /// Computed on every read rather than stored, so it needs no change handling when the
    /// parameters update.
    /// </summary>
    private RiskSeverity Severity => RiskSeverityUtils.CalculateSeverity(Likelihood, PotentialHarm);
}
