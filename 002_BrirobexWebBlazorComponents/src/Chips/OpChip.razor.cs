/*
 * Parameters for a chip component whose one computed value is its CSS class string: the base
 * op-chip class, the class for the chosen Size (Md by default), and flags for lead and tail
 * content.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Extensions;
using BriroBex.Portable.Common.Extensions;

namespace Brirobex.WebBlazor.Components.Chips;
public partial class OpChip : ComponentBase
{
    [Parameter] public string Text { get; set; }
    [Parameter] public string LeadIcon { get; set; }
    [Parameter] public RenderFragment LeadContent { get; set; }
    [Parameter] public bool HasLeadContent { get; set; }
    [Parameter] public string TailIcon { get; set; }
    /// <summary>
    /// A non-blank LeadIcon or HasLeadContent set to true adds has-lead-content. LeadContent alone
    /// does not. With LeadIcon set and TailIcon blank, the result is "op-chip " + Size.CssClass() +
    /// " has-lead-content".
    /// </summary>
    private string DerivedClass => $"op-chip {Size.CssClass()}{(!LeadIcon.IsNullOrWhitespace() || HasLeadContent ? " has-lead-content" : "")}{(!TailIcon.IsNullOrWhitespace() ? " has-tail-content" : "")}";
    [Parameter] public OpChipSize Size { get; set; } = OpChipSize.Md;
}
