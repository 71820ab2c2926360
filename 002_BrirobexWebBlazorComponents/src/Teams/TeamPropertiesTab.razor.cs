/*
 * Shows the properties assigned to a team as a filterable card grid, or an empty state with an add
 * action when there are none. Removing a card calls ITeamService to unassign that property from
 * the team and reports the outcome in a snackbar. On success it also raises OnPropertyUnassigned
 * for the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Teams;

public class TeamPropertiesTab : ComponentBase
{
    [Inject]private ISnackbar Snackbar { get; set; } = null!;
    [Inject]private ITeamService TeamService { get; set; } = null!;
    
    [Parameter] public TeamDto Team { get; set; } = null!;
    [Parameter] public string? SearchText { get; set; }
    [Parameter] public EventCallback OnAddPropertyClicked { get; set; }
    [Parameter] public EventCallback OnPropertyUnassigned { get; set; }
    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Class);
        // The "== true" comparison sends a null Team to the empty-state branch, the same as a team
        // with no assigned properties.
        if (Team?.AssignedProperties.Any() == true)
        {
            builder.OpenComponent<PropertyCardGrid>(2);
            builder.AddComponentParameter(3, "Properties", Team?.AssignedProperties);
            // SearchText is passed to the grid as its Filter; this component does no filtering
            // itself.
            builder.AddComponentParameter(4, "Filter", SearchText);
            builder.AddComponentParameter(5, "DeleteCardAction", EventCallback.Factory.Create<PropertyCardDto>(this, UnassignFromProperty));
            builder.AddComponentParameter(6, "DeleteCardActionText", Resource.Remove);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex justify-center w100");
            builder.OpenComponent<EmptyState>(9);
            builder.AddComponentParameter(10, "ImgSrc", ImagePath.NoPropertiesCircle.Item1);
            builder.AddComponentParameter(11, "Heading", Resource.NoPropertiesHeading);
            builder.AddComponentParameter(12, "Message", Resource.NoPropertiesAssignedToTeam);
            builder.AddComponentParameter(13, "AddActionText", Resource.AddProperty);
            // The add action only forwards to the parent's OnAddPropertyClicked.
            builder.AddComponentParameter(14, "OnAddClicked", EventCallback.Factory.Create(this, OnAddPropertyClicked));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
    
    private async Task UnassignFromProperty(PropertyCardDto property)
    {
        // Team and property are identified by their ids, and the returned flag chooses between the
        // success and error messages.
        var unassigned = await TeamService.UnassignFromProperty(Team.Id, property.Id);
        if (unassigned)
        {
            Snackbar.Add(string.Format(Resource.UnassignedFromPropertyFormat, Team.Name, property.Name), Severity.Success);
            // Only a successful unassign notifies the parent. This component never changes
            // Team.AssignedProperties itself, so the grid changes only once an updated Team is
            // passed in.
            await OnPropertyUnassigned.InvokeAsync();
        }
        else
        {
            Snackbar.Add(string.Format(Resource.FailedToUnassignFromPropertyFormat,Team.Name,property.Name), Severity.Error);
            return;
        }
    }
}
