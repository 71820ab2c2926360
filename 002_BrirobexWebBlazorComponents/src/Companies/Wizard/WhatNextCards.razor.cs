/*
 * Holds only the CompanyId that the component's markup receives from its parent.
 */
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

public partial class WhatNextCards
{
    [Parameter]
    public long CompanyId { get; set; }
}
