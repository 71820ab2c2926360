/*
 * Holds a metric's display text and an optional line of supporting text.
 */
namespace Brirobex.WebBlazor.Components.Models;
public class OsiMetricsModel
{
    public string? MetricText { get; set; }
    public string? SupportingText { get; set; }
}
