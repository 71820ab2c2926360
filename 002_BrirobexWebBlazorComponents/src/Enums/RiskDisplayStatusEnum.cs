using BriroBex.Portable.Common.Attributes;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Enums;

/// <summary>
/// Each label is read from the localized resource by name; renaming a resource key without updating
/// these attributes breaks the lookup.
/// </summary>
public enum RiskDisplayStatusEnum
{
    [LocalizedDescription(nameof(Resource.RiskStatusPending), typeof(Resource))]
    Pending,

    [LocalizedDescription(nameof(Resource.RiskStatusUnmitigated), typeof(Resource))]
    Unmitigated,

    [LocalizedDescription(nameof(Resource.RiskStatusMitigating), typeof(Resource))]
    Mitigating,

    [LocalizedDescription(nameof(Resource.RiskStatusMinimised), typeof(Resource))]
    Minimised,

    [LocalizedDescription(nameof(Resource.RiskStatusEliminated), typeof(Resource))]
    Eliminated,

    // Names the risks page and table use for the same five statuses: the status card row shows one card per value.
    None = Pending,
    All = Pending,
    New = Unmitigated,
    InProgress = Mitigating,
    ProgressionPaused = Minimised,
    Completed = Eliminated
}
