/*
 * Renders a dialog that adds one of the company's teams to a property. Opening the dialog starts a
 * background load of the teams not yet on the property, and the user picks one in a searchable
 * select. Add calls the property team service and reports a duplicate team with its own message
 * and other errors through the error service. It then closes the dialog and raises TeamAdded.
 * Visibility is two-way bound, and every change to it clears the picked team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Services.Teams;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using Brirobex.WebBlazor.Components.Inputs.Select;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class AddPropertyTeamDialog : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as the dialog's icon.
    /// </summary>
    private const string TeamIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M12,12.75c1.63,0,3.07,0.39,4.24,0.9c1.08,0.48,1.76,1.56,1.76,2.73L18,18H6l0-1.61c0-1.18,0.68-2.26,1.76-2.73 C8.93,13.14,10.37,12.75,12,12.75z M4,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C2,12.1,2.9,13,4,13z M5.13,14.1 C4.76,14.04,4.39,14,4,14c-0.99,0-1.930.21-2.78,0.58C0.48,14.9,0,15.62,0,16.43V18l4.5,0v-1.61C4.5,15.56,4.73,14.78,5.13,14.1z M20,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C18,12.1,18.9,13,20,13z M24,16.43c0-0.81-0.48-1.53-1.22-1.85 C21.93,14.21,20.99,14,20,14c-0.39,0-0.76,0.04-1.13,0.1c0.4,0.68,0.63,1.46,0.63,2.29V18l4.5,0V16.43z M12,6c1.66,0,3,1.34,3,3 c0,1.66-1.34,3-3,3s-3-1.34-3-3C9,7.34,10.34,6,12,6z\"/></g>";

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IErrorService ErrorService { get; set; }
    [Inject] private IPropertyTeamService PropertyTeamService { get; set; }
    [Inject] private ITeamService TeamService { get; set; }
    [Parameter] public List<PropertyTeamDto> CurrentTeams { get; set; } = new List<PropertyTeamDto>();
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string PropertyName { get; set; }
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public EventCallback TeamAdded { get; set; }

    private bool _isVisible;

    private bool _loading = false;

    private List<TeamDto> _availableTeams = new List<TeamDto>();

    private TeamDto _selectedCompanyTeam;

    /// <summary>
    /// The setter acts only on a real change. Opening starts the reload without waiting; then, on
    /// open and close alike, the new state is stored, the parent is notified and the selection is
    /// cleared.
    /// </summary>
    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            if (_isVisible == value)
            {
                return;
            }

            if (value)
            {
                // Fire-and-forget, so the dialog can show before the teams arrive; _loading covers
                // that gap.
                ReloadCompanyTeams().FireForgetSafely();
            }

            _isVisible = value;
            IsVisibleChanged.InvokeAsync(value);
            Reset();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseIconDialog>(0);
        builder.AddAttribute(1, "IsVisible", IsVisible);
        // The dialog's own visibility changes go straight to the parent's callback. This
        // component's IsVisible setter runs only when the parent passes a new value or Cancel and
        // Add set it.
        builder.AddAttribute(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddAttribute(3, "Loading", _loading);
        builder.AddAttribute(4, "Icon", TeamIcon);
        builder.AddAttribute(5, "IconColor", IconColor.Primary);
        builder.AddAttribute(6, "Style", "max-width: 400px;");
        builder.AddAttribute(7, "Heading", string.Format(Resources.Resource.AddTeamToProperty, PropertyName));
        builder.AddAttribute(8, "Subheading", Resources.Resource.SearchForTeam);
        builder.AddAttribute(9, "Content", (RenderFragment)(content =>
        {
            // Sequence numbers start again at 0 inside each fragment, because every RenderFragment
            // is rendered in its own sequence space.
            content.OpenComponent<BrirobexSelect<TeamDto>>(0);
            content.AddAttribute(1, "Label", Resources.Resource.TeamName);
            content.AddAttribute(2, "Placeholder", Resources.Resource.SearchForATeam);
            content.AddAttribute(3, "Items", _availableTeams);
            content.AddAttribute(4, "Searchable", true);
            content.AddAttribute(5, "Clearable", true);
            // Teams are shown and searched by their name.
            content.AddAttribute(6, "ToStringFunc", new Func<TeamDto, string>(teamDto => teamDto.Name));
            content.AddAttribute(7, "FullWidth", true);
            content.AddAttribute(8, "SelectedItem", _selectedCompanyTeam);
            content.AddAttribute(9, "SelectedItemChanged", EventCallback.Factory.Create<TeamDto>(this, (TeamDto value) => _selectedCompanyTeam = value));
            content.CloseComponent();
        }));
        builder.AddAttribute(10, "Actions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<BrirobexButton>(0);
            actions.AddAttribute(1, "Type", ButtonType.Tertiary);
            actions.AddAttribute(2, "Disabled", _loading);
            // Cancel closes through the IsVisible setter, which also notifies the parent and
            // clears the selection.
            actions.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => { IsVisible = false; }));
            actions.AddAttribute(4, "FullWidth", true);
            actions.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.Cancel)));
            actions.CloseComponent();

            actions.OpenComponent<BrirobexButton>(6);
            // Add stays disabled until a team is picked and while loading, so AddTeamToProperty
            // can rely on _selectedCompanyTeam being set.
            actions.AddAttribute(7, "Disabled", _selectedCompanyTeam == null || _loading);
            actions.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTeamToProperty));
            actions.AddAttribute(9, "FullWidth", true);
            actions.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.Add)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Two re-renders wrap the call so the loading state shows during the fetch. Teams whose id
    /// equals any TeamId in CurrentTeams are dropped: with teams 1, 2 and 3 and current team 2, the
    /// list offered is 1 and 3.
    /// </summary>
    private async Task ReloadCompanyTeams()
    {
        _loading = true;
        await InvokeAsync(StateHasChanged);
        var teamListResponse = await PropertyTeamService.GetTeamsForAdd(PropertyId);
        // Filter out already added teams
        _availableTeams = teamListResponse.Teams.Where(t => CurrentTeams.All(c => c.TeamId != t.Id))
            .ToList();
        _loading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// The dialog closes and TeamAdded is raised whether or not the response had errors. A
    /// PropertyTeamAlreadyExists code gets its own snackbar; any other codes go to the error
    /// service.
    /// </summary>
    private async Task AddTeamToProperty()
    {
        _loading = true;
        var response = await PropertyTeamService.AddTeamToProperty(PropertyId, _selectedCompanyTeam.Id);
        if (response.ErrorCodes.Any())
        {
            if (response.ErrorCodes.Contains(ErrorCode.PropertyTeamAlreadyExists))
            {
                Snackbar.Add(Resources.Resource.TeamAlreadyAddedToPropertyError, Severity.Error);
            }
            else
            {
                ErrorService.HandleAnyErrors(response);
            }
        }

        IsVisible = false;
        _loading = false;
        await TeamAdded.InvokeAsync();
    }

    /// <summary>
    /// Clears the picked team so the dialog never keeps a choice from its last use.
    /// </summary>
    private void Reset()
    {
        _selectedCompanyTeam = null;
    }
}
