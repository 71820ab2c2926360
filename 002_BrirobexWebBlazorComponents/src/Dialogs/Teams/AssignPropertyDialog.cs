/*
 * Renders a dialog for assigning a team to one or more properties, written directly against a
 * RenderTreeBuilder. BuildRenderTree hosts a BaseDialog whose Body is RenderBody. When the list
 * has items, RenderBody shows each SelectablePropertyModel through a UserSelection sorted by Name;
 * when it is empty, it shows a bold notice instead. Each selection change runs
 * SelectedPropertiesChanged, which collects the PropertyId of every selected item and enables Add
 * when there is at least one. AssignProperty sends those ids with TeamId to the team service. On a
 * true result it raises PropertyAssigned; on false it re-enables Add so the user can retry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Dialogs.Teams;
public class AssignPropertyDialog : ComponentBase
{
    private const string HeaderStyle = "padding-left: 2rem; padding-top: 1.2rem; font-weight: 900; padding-right: 1rem";

    [Inject] private ITeamService TeamService { get; set; }
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public long TeamId { get; set; }
    [Parameter] public EventCallback PropertyAssigned { get; set; }

    [Parameter] public List<SelectablePropertyModel> SelectableProperties { get; set; } = new();
    /// <summary>
    /// Holds only PropertyId values and is rebuilt in full on each selection change. This is the
    /// list AssignProperty sends.
    /// </summary>
    private List<long> _propertiesToAssignToTeam = new();
    /// <summary>
    /// A positive flag, unlike the disabled flag in the member dialog. RenderBody inverts it for
    /// the button's Disabled parameter.
    /// </summary>
    private bool _isAddButtonEnabled = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        // Wraps the parent's IsVisibleChanged so that visibility changes raised by BaseDialog
        // reach the parent.
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
        builder.AddComponentParameter(3, "Heading", Resource.AddTeamToProperties);
        builder.AddComponentParameter(4, "Loading", false);
        builder.AddComponentParameter(5, "HeaderStyle", HeaderStyle);
        builder.AddAttribute(6, "Body", (RenderFragment)RenderBody);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column gap-2 px-8 pb-8");

        // An empty list takes the else branch. The Add button below renders in both branches; with
        // no properties it stays disabled, since nothing can be selected.
        if (SelectableProperties.Any())
        {
            builder.OpenComponent<BrirobexText>(9);
            builder.AddComponentParameter(10, "Size", FontSize.Small);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(12, Resource.SelectProperties)));
            builder.CloseComponent();
            builder.AddMarkupContent(13, " ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "d-flex flex-column gap-2 pl-3");
            builder.AddAttribute(16, "style", "overflow-y: auto; max-height: 200px;max-width: 400px;");
            // Properties reuse the UserSelection component through the ISelectable cast. Sequence
            // 17 repeats for every item.
            foreach (var property in SelectableProperties.OrderBy(m => m.Name))
            {
                builder.OpenComponent<UserSelection>(17);
                builder.AddComponentParameter(18, "User", (ISelectable)property);
                builder.AddComponentParameter(19, "Selected", EventCallback.Factory.Create<bool>(this, SelectedPropertiesChanged));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            // The else branch has its own sequence numbers, 20 to 26, so the diff can tell the two
            // branches apart.
            builder.OpenComponent<BrirobexText>(20);
            builder.AddComponentParameter(21, "Size", FontSize.Small);
            builder.AddComponentParameter(22, "Weight", FontWeight.Bold);
            builder.AddComponentParameter(23, "Style", "max-width: 300px");
            builder.AddComponentParameter(24, "Class", "my-4");
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(26, Resource.NoPropertiesAvailableToAssign)));
            builder.CloseComponent();
        }

        builder.OpenComponent<BrirobexButton>(27);
        builder.AddComponentParameter(28, "FullWidth", true);
        builder.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AssignProperty));
        // The flag is inverted here because the button takes a disabled value.
        builder.AddComponentParameter(30, "Disabled", !_isAddButtonEnabled);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(content => content.AddContent(32, Resource.Add)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private async Task SelectedPropertiesChanged()
    {
        // Example: selecting the items with PropertyId 3 and 8 gives [3, 8] and enables Add.
        // Deselecting both gives an empty list and disables it.
        _propertiesToAssignToTeam = SelectableProperties.Where(m => m.Selected).Select(m => m.PropertyId).ToList();
        _isAddButtonEnabled = _propertiesToAssignToTeam.Any();
        await InvokeAsync(StateHasChanged);
    }

    private async Task AssignProperty()
    {
        // Cleared before the await so the button renders inactive while the service call is
        // pending, which blocks a second submit.
        _isAddButtonEnabled = false;
        // A true result means the assignment succeeded. Only then is the parent notified and
        // IsVisible cleared.
        if (await TeamService.AssignToProperties(TeamId, _propertiesToAssignToTeam))
        {
            await PropertyAssigned.InvokeAsync();
            IsVisible = false;
        }
        else
        {
            // On false, the selection is kept and Add is re-enabled so the same ids can be sent
            // again.
            _isAddButtonEnabled = true;
        }
    }
}
