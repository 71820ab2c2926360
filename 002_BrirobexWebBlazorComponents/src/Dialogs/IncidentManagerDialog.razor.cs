/*
 * Lets a user assign, keep or clear the manager of an incident, and hands the outcome back to
 * whoever awaits Show. Show resets all per-call state, opens the dialog with skeleton
 * placeholders, loads the candidates allowed for that incident, sorts them by name and preselects
 * the current manager. It then awaits a TaskCompletionSource. That task is completed by a
 * successful save in SetManager, or by a close in OnIsVisibleChanged after Show had to unassign a
 * manager who is no longer a candidate. Loading, SelectedUser and CurrentManagerId decide which
 * content renders and whether Save is enabled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Companies;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class IncidentManagerDialog : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IIncidentService IncidentService { get; set; }

    private List<IncidentManagerDto> SelectableUsers { get; set; } = new();
    /// <summary>
    /// Example: current manager 7 with selection 7 gives false. Selection null with no current
    /// manager gives null != null, which is false. Selection null with manager 7 gives true, so
    /// saving an unassignment is allowed.
    /// </summary>
    private bool CanSave =>
        Loading == false &&
        SelectedUser?.UserId != CurrentManagerId;
    private bool Loading { get; set; }
    private long IncidentId { get; set; }
    private long? CurrentManagerId { get; set; }
    private IncidentManagerDto? SelectedUser { get; set; }
    /// <summary>
    /// Replaced on each Show, and TrySetResult lets only the first completion count. The result may
    /// be null even though the type argument is not nullable.
    /// </summary>
    private TaskCompletionSource<IncidentManagerDto> _result = new();
    /// <summary>
    /// Set when Show unassigned a manager missing from the candidate list, and cleared after a
    /// successful save.
    /// </summary>
    private bool _resetManager = false;

    private bool IsVisible { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<EmptyBaseDialog>(2);
        builder.AddComponentParameter(3, "Loading", Loading);
        builder.AddComponentParameter(4, "IsVisible", IsVisible);
        builder.AddComponentParameter(5, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, OnIsVisibleChanged));
        builder.AddComponentParameter(6, "ContentClass", "dialog");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "d-flex flex-column pt-12 px-10 pb-8");

            content.OpenComponent<BrirobexText>(11);
            content.AddComponentParameter(12, "Class", "mb-4 text-center");
            content.AddComponentParameter(13, "Size", FontSize.ExtraLarge);
            content.AddComponentParameter(14, "Color", (FontColor?)FontColor.Neutral900);
            content.AddComponentParameter(15, "Weight", FontWeight.Bold);
            content.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Resource.AssignAnOwner)));
            content.CloseComponent();

            content.OpenComponent<BrirobexText>(19);
            content.AddComponentParameter(20, "Class", "mb-6 text-center");
            content.AddComponentParameter(21, "Color", (FontColor?)FontColor.Neutral700);
            content.AddComponentParameter(22, "Size", FontSize.Medium);
            content.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, Resource.AssignOwnerDialogSubHeading)));
            content.CloseComponent();

            // While loading, two skeleton rectangles take the selector's place. They use other
            // sequence numbers, so the renderer swaps them rather than reusing frames.
            if (!Loading)
            {
                content.OpenComponent<IncidentManagerListSelector>(25);
                content.AddComponentParameter(26, "SelectedUser", SelectedUser);
                // The paired value and Changed callbacks give two-way binding: the selector's
                // picks update SelectedUser here and re-render this component.
                content.AddComponentParameter(27, "SelectedUserChanged",
                    EventCallback.Factory.Create<IncidentManagerDto>(this, value => SelectedUser = value));
                content.AddComponentParameter(28, "SelectableUsers", SelectableUsers);
                content.AddComponentParameter(29, "SelectableUsersChanged",
                    EventCallback.Factory.Create<List<IncidentManagerDto>>(this, value => SelectableUsers = value));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<MudSkeleton>(30);
                content.AddComponentParameter(31, "SkeletonType", SkeletonType.Rectangle);
                content.AddComponentParameter(32, "Height", "56px");
                content.AddComponentParameter(33, "Class", "rounded-lg mb-4");
                content.AddComponentParameter(34, "Animation", Animation.Wave);
                content.CloseComponent();

                content.OpenComponent<MudSkeleton>(36);
                content.AddComponentParameter(37, "SkeletonType", SkeletonType.Rectangle);
                content.AddComponentParameter(38, "Height", "285px");
                content.AddComponentParameter(39, "Class", "rounded-lg");
                content.AddComponentParameter(40, "Animation", Animation.Wave);
                content.CloseComponent();
            }

            content.OpenComponent<BrirobexButton>(41);
            content.AddComponentParameter(42, "Class", "d-flex justify-center mt-12");
            content.AddComponentParameter(43, "ButtonStyle", "width: 310px;");
            content.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SetManager));
            // Recomputed on each render, so the button follows Loading and the current selection.
            content.AddComponentParameter(45, "Disabled", !CanSave);
            content.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, Resource.Save)));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Handles close requests from EmptyBaseDialog. A close completes the task from Show only in
    /// the reset case below; in any other case that task stays pending.
    /// </summary>
    private void OnIsVisibleChanged(bool isVisible)
    {
        if (IsVisible != isVisible)
        {
            IsVisible = isVisible;
        }

        // If someone closes the dialog without actually choosing, then we need to
        // explicitly set the manager to null so there is no assignment for it
        if (isVisible == false && _resetManager == true)
        {
            // SelectedUser is whatever is selected at the moment of closing, or null if nothing
            // was picked. TrySetResult does nothing if a save already completed the task.
            _result.TrySetResult(SelectedUser);
        }
    }

    public async Task<IncidentManagerDto?> Show(IncidentListDto incident)
    {
        // Per-call state is reset before the first render, so a previous session's candidates,
        // selection, flag or result cannot carry over.
        _result = new TaskCompletionSource<IncidentManagerDto>();
        SelectableUsers = new List<IncidentManagerDto>();
        SelectedUser = null;
        _resetManager = false;
        CurrentManagerId = incident.Manager?.UserId;
        IncidentId = incident.Id;

        Loading = true;
        IsVisible = true;

        // Renders the open dialog with skeletons before the service call, and InvokeAsync runs
        // StateHasChanged on the renderer's context.
        await InvokeAsync(StateHasChanged);

        // Use the incident specific GET to get the users so that we get the ones
        // that are allowed to be assigned to the incident as well
        SelectableUsers = await IncidentService.GetManagerCandidatesForExistingIncident(IncidentId, incident.PropertyId);
        // Sorted by FullName with the default string comparer, for display order.
        SelectableUsers = SelectableUsers.OrderBy(u => u.FullName).ToList();

        if (incident.Manager is not null)
        {
            // SingleOrDefault yields null when the manager is absent, and throws if two candidates
            // share that UserId.
            SelectedUser =
                SelectableUsers.SingleOrDefault(u => u.UserId == incident.Manager.UserId);

            // If the manager can't be assigned to the incident anymore we need to
            // set it to null otherwise we could have a manager assigned that isn't
            // allowed (e.g. if they are an internal employee but the incident
            // category is owner activated)
            if (SelectedUser is null)
            {
                await IncidentService.SetManager(IncidentId, null);
                // The flag is set whatever SetManager returns, so a later close still reports to
                // the caller.
                _resetManager = true;
                Snackbar.Add(Resource.IncidentManagerUnassignedError, Severity.Error);
            }
        }

        Loading = false;

        await InvokeAsync(StateHasChanged);

        // The caller waits here until SetManager or OnIsVisibleChanged completes the task.
        return await _result.Task;
    }

    private async Task SetManager()
    {
        // As an event handler, the component re-renders at the first await, so Save shows as
        // disabled through CanSave while the request runs.
        Loading = true;
        var success = await IncidentService.SetManager(IncidentId, SelectedUser?.UserId);
        Loading = false;

        if (success)
        {
            _result.TrySetResult(SelectedUser);
            _resetManager = false;
        }
        else
        {
            Snackbar.Add(Resource.SomethingWentWrong, Severity.Error);
        }

        // Runs on success and failure alike, so a failed save closes the dialog without completing
        // the task.
        IsVisible = false;
    }
}
