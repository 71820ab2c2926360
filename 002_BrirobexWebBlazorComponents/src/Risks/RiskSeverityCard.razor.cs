/*
 * Shows a risk severity card whose severity comes from the likelihood and potential-harm
 * parameters. Each parameter setter stores a changed value and recomputes the severity, which is
 * kept in a field. Rendering reads that severity through a badge color, and the badge color maps
 * to a CSS class.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Utils;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class RiskSeverityCard : ComponentBase
{
    private RiskLikelihood _likelihood;
    private RiskPotentialHarm _potentialHarm;
    /// <summary>
    /// Stays NotSet until a setter receives a value that differs from the stored one.
    /// </summary>
    private RiskSeverity _severity = RiskSeverity.NotSet;

    [Parameter]
    public RiskLikelihood Likelihood
    {
        get => _likelihood;
        set
        {
            // An equal value returns early, so setting the same parameter again neither
            // recalculates nor re-renders.
            if (value == _likelihood) return;
            _likelihood = value;

            CalculateSeverity();
        }
    }

    [Parameter]
    public RiskPotentialHarm PotentialHarm
    {
        get => _potentialHarm;
        set
        {
            if (value == _potentialHarm) return;
            _potentialHarm = value;

            CalculateSeverity();
        }
    }

    private BadgeColor Color => _severity.GetSeverityBadgeColor();

    private string CombinedClass => $"risk-severity-card {ColorClass}";

    /// <summary>
    /// Any badge color outside these five throws when the class is read.
    /// </summary>
    private string ColorClass => Color switch
    {
        BadgeColor.Default => "not-set",
        BadgeColor.Success => "low",
        BadgeColor.Warning => "medium",
        BadgeColor.Error => "high",
        BadgeColor.Critical => "critical",
        _ => throw new ArgumentOutOfRangeException(nameof(Color), Color, null)
    };

    private void CalculateSeverity()
    {
        _severity = RiskSeverityUtils.CalculateSeverity(Likelihood, PotentialHarm);
        StateHasChanged();
    }
}
