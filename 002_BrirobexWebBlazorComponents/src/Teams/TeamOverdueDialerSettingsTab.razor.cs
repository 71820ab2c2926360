/*
 * Lets a user reorder a team's active team leaders for the overdue dialer and save that order.
 * OnParametersSet builds the working list from Team. Each OverdueDialerItem gets its leader plus
 * the shared list, and reports changes through ItemUpdated. The save button sends the membership
 * ids in list order through ITeamService. A successful save clears the change flag, shows a
 * snackbar and raises OnSettingsChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Teams;
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Teams;

public class TeamOverdueDialerSettingsTab : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private ITeamService TeamService { get; set; }
    [Parameter] public TeamDto Team { get; set; }
    [Parameter] public EventCallback OnSettingsChanged { get; set; }
    /// <summary>
    /// Working copy kept in display order. It is rebuilt on each parameter set and re-sorted after
    /// each item change, and its order is what gets saved.
    /// </summary>
    private List<TeamLeadersToOrderModel> _teamLeadersToOrder = new(); //order of team leaders to call

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SettingsCard>(0);
        builder.AddComponentParameter(1, "Heading", Resource.OverdueDialer);
        builder.AddComponentParameter(2, "Subheading", Resource.OverdueDialerDescription);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardContent =>
        {
            cardContent.OpenComponent<MudForm>(4);
            cardContent.AddComponentParameter(5, "Class", "d-flex gap-4 flex-column");
            cardContent.AddAttribute(6, "ChildContent", (RenderFragment)(formContent =>
            {
                formContent.OpenElement(7, "div");
                formContent.AddAttribute(8, "class", "pb-4 overflow-y-auto");
                formContent.AddAttribute(9, "style", "max-height: 200px;max-width: 500px;");
                foreach (var teamLeader in _teamLeadersToOrder)
                {
                    formContent.OpenComponent<OverdueDialerItem>(10);
                    formContent.AddComponentParameter(11, "TeamLeader", teamLeader);
                    // Every item receives the same list instance as well as its own entry, so all
                    // items share one set of models.
                    formContent.AddComponentParameter(12, "TeamLeadersCallOrder", _teamLeadersToOrder);
                    formContent.AddComponentParameter(13, "OrderChanged", EventCallback.Factory.Create(this, ItemUpdated));
                    formContent.CloseComponent();
                }
                formContent.CloseElement();

                formContent.OpenElement(15, "div");
                formContent.AddAttribute(16, "class", "d-flex justify-end");
                formContent.OpenComponent<BrirobexButton>(17);
                formContent.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateOrder));
                // Save stays disabled until an item reports a change, and is disabled again after
                // a successful save.
                formContent.AddComponentParameter(19, "Disabled", !_hasChanges);
                formContent.AddAttribute(20, "ChildContent", (RenderFragment)(buttonContent =>
                {
                    buttonContent.AddContent(21, Resource.Save);
                }));
                formContent.CloseComponent();
                formContent.CloseElement();
            }));
            cardContent.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Lists only team leaders whose company membership is Active, ordered by their stored
        // CallSequence. This runs on every parameter set, so any local reordering is replaced by
        // the Team's stored values.
        _teamLeadersToOrder = Team.Members.Where(m => m.IsTeamLeader && m.CompanyMembershipStatus == CompanyMembershipStatus.Active)
            .OrderBy(m => m.CallSequence).Select(m => new TeamLeadersToOrderModel
            {
                Name = m.FullName, TeamMembershipId = m.TeamMembershipId, CallSequence = m.CallSequence
            }).ToList();
    }


    private bool _hasChanges;

    private void ItemUpdated()
    {
        // Re-sorts by the current CallSequence values so that both the rendered order and the id
        // order sent on save follow the change just reported.
        _teamLeadersToOrder = _teamLeadersToOrder.OrderBy(m => m.CallSequence).ToList();
        _hasChanges = true;
    }

    private async Task UpdateOrder()
    {
        // Perform the update order operation
        var teamLeaders = _teamLeadersToOrder.Select(l => l.TeamMembershipId).ToList();
        // Each id's position in the list is the order sent to the service. If the call returns
        // false, nothing changes here and the save button stays enabled.
        var orderUpdated = await TeamService.SetTeamCallSequence(Team.Id, teamLeaders);
        if (orderUpdated)
        {
            _hasChanges = false;
            Snackbar.Add(Resource.Saved, Severity.Success);
            await OnSettingsChanged.InvokeAsync();
        }
    }
}
