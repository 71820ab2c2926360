/*
 * A card with a two-way bindable Checked value (Checked plus CheckedChanged), a heading, a
 * paragraph and optional child content. Its root class always includes toggle-card and adds
 * is-disabled and is-checked when those flags are set.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class ToggleCard
{
    [Parameter] public bool Checked { get; set; }
    [Parameter] public EventCallback<bool> CheckedChanged { get; set; }
    [Parameter] public string Heading { get; set; }
    [Parameter] public string Paragraph { get; set; }
    [Parameter] public bool IsDisabled { get; set; }
    
    [Parameter] public RenderFragment ChildContent { get; set; }
    
    private string DerivedClass => new MudBlazor.Utilities.CssBuilder("toggle-card")
        .AddClass("is-disabled", IsDisabled)
        .AddClass("is-checked", Checked)
        .Build();
}
