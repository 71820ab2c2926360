/*
 * Renders a dialog for picking company members to add to a team, built directly on a
 * RenderTreeBuilder rather than in Razor markup. BuildRenderTree hosts a BaseDialog and passes
 * RenderBody as its Body fragment. RenderBody lists each SelectableCompanyMember through a
 * UserSelection sorted by Name, then adds a link to the company's members page and an Add button.
 * Each selection change runs SelectedMemberChanged, which recomputes the chosen members and
 * toggles the Add button. Clicking Add runs AddTeamMember, which calls the team service and then
 * notifies the parent through MemberAdded.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Users;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Teams;

namespace Brirobex.WebBlazor.Components.Dialogs.Teams;
public class AddTeamMemberDialog : ComponentBase
{
    private const string HeaderStyle = "padding-left: 2rem; padding-top: 1.2rem; font-weight: 900; padding-right: 1rem";

    [Inject] private ITeamService TeamService { get; set; }
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public long CompanyId { get; set; }
    [Parameter] public long TeamId { get; set; }
    [Parameter] public EventCallback MemberAdded { get; set; }

    /// <summary>
    /// Supplied by the parent. Its items' Selected flags are the only selection state this dialog
    /// reads.
    /// </summary>
    [Parameter] public List<SelectableCompanyMember> SelectableCompanyMembers { get; set; } = new();

    /// <summary>
    /// Starts true so Add stays inactive until at least one member is selected.
    /// </summary>
    private bool _isAddButtonDisabled = true;
    private List<SelectableCompanyMember> CompanyMembersToAddToTeam { get; set; } = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literal constants per call site, as Blazor's render-tree diffing
        // expects. Keep them fixed when editing; RenderBody continues the numbering from 7.
        builder.OpenComponent<BaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // Wraps the parent's IsVisibleChanged so that visibility changes raised by BaseDialog
        // reach the parent.
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Heading", Resource.AddTeamMember);
        builder.AddComponentParameter(4, "Loading", false);
        builder.AddComponentParameter(5, "HeaderStyle", HeaderStyle);
        builder.AddAttribute(6, "Body", (RenderFragment)RenderBody);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column gap-2 px-8 pb-8");

        builder.OpenComponent<MudText>(9);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, Resource.SelectTeamMember)));
        builder.CloseComponent();
        builder.AddMarkupContent(12, " ");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "d-flex flex-column gap-2 pl-3");
        builder.AddAttribute(15, "style", "overflow-y: auto; max-height: 200px");
        // Every member in the loop reuses sequence 16. Ordering by Name affects only the display;
        // the underlying list keeps its own order.
        foreach (var member in SelectableCompanyMembers.OrderBy(m => m.Name))
        {
            builder.OpenComponent<UserSelection>(16);
            builder.AddComponentParameter(17, "User", (ISelectable)member);
            // The bool passed by UserSelection is discarded, because the handler re-derives the
            // selection from every member's Selected flag.
            builder.AddComponentParameter(18, "Selected", EventCallback.Factory.Create<bool>(this, SelectedMemberChanged));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(19, " ");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "style", "text-align:center; padding-bottom: 10px");
        builder.OpenElement(22, "p");
        builder.AddContent(23, Resource.CantFindThem);
        builder.CloseElement();
        builder.AddMarkupContent(24, " ");
        builder.OpenComponent<MudLink>(25);
        // Example: a CompanyId of 42 produces the relative link companies/42/members.
        builder.AddComponentParameter(26, "Href", $"companies/{CompanyId}/members");
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(content => content.AddContent(28, Resource.ClickHere)));
        builder.CloseComponent();
        builder.AddMarkupContent(29, " ");
        builder.AddContent(30, Resource.ClickToInvite);
        builder.CloseElement();
        builder.AddMarkupContent(31, " ");

        builder.OpenComponent<BrirobexButton>(32);
        builder.AddComponentParameter(33, "FullWidth", true);
        builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTeamMember));
        builder.AddComponentParameter(35, "Disabled", _isAddButtonDisabled);
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(content => content.AddContent(37, Resource.Add)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private async Task SelectedMemberChanged()
    {
        // Example: if two of five members have Selected true, the list holds those two and the
        // button becomes enabled. If none are selected, it stays disabled.
        CompanyMembersToAddToTeam = SelectableCompanyMembers.Where(m => m.Selected).Select(m => m).ToList();
        _isAddButtonDisabled = !CompanyMembersToAddToTeam.Any();
        // InvokeAsync runs StateHasChanged on the component's dispatcher so the new Disabled value
        // gets rendered.
        await InvokeAsync(StateHasChanged);
    }

    private async Task AddTeamMember()
    {
        // Passes TeamId and the SelectableCompanyMembers list to the service. MemberAdded fires
        // only after this call completes, and an exception here skips the remaining steps.
        await TeamService.AddTeamMembers(TeamId, SelectableCompanyMembers);
        await MemberAdded.InvokeAsync();
        IsVisible = false;
        // Resets the button to disabled, matching its initial state.
        _isAddButtonDisabled = true;
    }
}
