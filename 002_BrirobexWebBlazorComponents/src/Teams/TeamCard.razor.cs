/*
 * Blazor card that shows one team's image, or a bundled default, and deletes the team through the
 * injected service before raising TeamDeleted for the parent.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services.Teams;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Teams;

public partial class TeamCard : ComponentBase
{
    [Parameter] public TeamDto Team { get; set; }
    [Parameter] public EventCallback TeamDeleted { get; set; }
    [Parameter] public string Href { get; set; }

    private const string DefaultPropertyImagePath = "./_content/Brirobex.WebBlazor.Components/images/propertyProfileDefault.png";
    private bool _isConfirmDeleteDialogVisible;

    private string ImageUrlOrDefault
    {
        get
        {
            // A null Team or a blank ImageUrl falls back to the default path.
            if (!string.IsNullOrWhiteSpace(Team?.ImageUrl))
            {
                return Team.ImageUrl;
            }

            return DefaultPropertyImagePath;
        }
    }

    private async Task RemoveTeam()
    {
        await TeamService.DeleteTeam(Team.Id);
        // Raised only after the delete completes; an exception from DeleteTeam skips it.
        await TeamDeleted.InvokeAsync();
    }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ITeamService TeamService { get; set; }
}
