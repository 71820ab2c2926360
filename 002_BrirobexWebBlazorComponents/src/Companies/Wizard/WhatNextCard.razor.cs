/*
 * Carries display values for a card (icon, title, description, button text, link URL and an extra
 * CSS class), all set by the parent through parameters.
 */
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class WhatNextCard : ComponentBase
{
    [Parameter]
    public string Icon { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Description { get; set; }

    [Parameter]
    public string ButtonText { get; set; }

    [Parameter]
    public string LinkUrl { get; set; }

    [Parameter]
    public string Class { get; set; }
}
