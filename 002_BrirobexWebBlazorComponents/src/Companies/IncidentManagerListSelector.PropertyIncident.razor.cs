/*
 * Holds the incident's resolution comments as a two-way bound parameter and works out, at
 * initialization, who resolved the incident.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Auth.Services.Interfaces;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebShared.Dtos.Users;
using Microsoft.JSInterop;
using Brirobex.WebShared.Common.Enums;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebShared.Services.Interfaces;

namespace Brirobex.WebBlazor.Components.Companies;

public partial class IncidentManagerListSelector
{
    [Parameter]
    public string? IncidentManagerResolutionComments { get; set; }
    [Parameter]
    public EventCallback<string?> IncidentManagerResolutionCommentsChanged { get; set; }
    private UserPayload? _resolvedBy;
    private List<UserPayload>? _contacts;
    protected override async Task OnInitializedAsync()
    {
        // With no incident or no resolver, this falls back to a user with id 0, first name
        // "External Contact" and an empty second name. Task.CompletedTask only satisfies the async
        // signature.
        _resolvedBy = CurrentPropertyIncident?.resolvedBy ?? new() { Id = 0, FirstName = "External Contact", SecondName="" };
        await Task.CompletedTask;
    }
}
