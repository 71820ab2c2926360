/*
 * Renders one follow-up action as a bordered card with a checkbox and an optional menu of edit,
 * convert-to-task and remove entries. While the action is being edited, the card also holds a text
 * input for its name. All changes go into the CheckboxModel passed in: ticking the box or typing
 * updates IsChecked or Name, then CheckboxUpdated is raised so the parent can react. IsEditable on
 * that model switches where the name is shown, either as the checkbox label or in the input. The
 * convert entry is live only when the tasks feature, read from ITaskService at initialization, is
 * enabled; otherwise a disabled copy sits under a paywall tooltip.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Tasks;

public class FollowUpActionsChecklistItem : ComponentBase
{
    [Inject] private ITaskService TaskService { get; set; }

    [Parameter] public CheckboxModel Checkbox { get; set; }

    [Parameter] public EventCallback OnRemoveClicked { get; set; }
    [Parameter] public EventCallback<CheckboxModel> ConvertToTaskClicked { get; set; }
    [Parameter] public bool ShowActions { get; set; }
    [Parameter] public EventCallback CheckboxUpdated { get; set; }
    [Parameter] public bool Readonly { get; set; }

    /// <summary>
    /// False until IsTasksFeatureEnabled completes, so an early render shows the tooltip-wrapped
    /// disabled convert entry.
    /// </summary>
    private bool _isTaskEnabled;

    #region Lifecycle
    protected override async Task OnInitializedAsync()
    {
        _isTaskEnabled = await TaskService.IsTasksFeatureEnabled();
    }
    #endregion Lifecycle

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<Card>(1);
        builder.AddComponentParameter(2, "HasBorder", true);
        builder.AddComponentParameter(3, "HasShadow", false);
        builder.AddComponentParameter(4, "Class", "checklist-item-card");
        builder.AddComponentParameter(5, "ContentClass", "d-flex pa-3 gap-3");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex w100 gap-2");

        builder.OpenComponent<BrirobexCheckbox>(9);
        builder.AddComponentParameter(10, "Checked", Checkbox.IsChecked);
        builder.AddComponentParameter(11, "CheckedChanged", EventCallback.Factory.Create<bool>(this, IsCheckedChanged));
        builder.AddComponentParameter(12, "Size", CheckboxSize.Md);
        builder.AddComponentParameter(13, "LabelFontSize", default(FontSize));
        // In edit mode the label is empty and the checkbox is not full width, leaving room for the
        // input beside it. Otherwise the name is the label and the checkbox fills the row.
        builder.AddComponentParameter(14, "Label", Checkbox.IsEditable ? string.Empty : Checkbox.Name);
        builder.AddComponentParameter(15, "FullWidth", !Checkbox.IsEditable);
        builder.AddComponentParameter(16, "Disabled", Readonly);
        builder.CloseComponent();

        if (Checkbox.IsEditable)
        {
            // Editor for the action's name, marked required and limited to 250 characters. Every
            // value it reports goes through DescriptionChanged into the model.
            builder.OpenComponent<BrirobexInput<string>>(17);
            builder.AddComponentParameter(18, "Placeholder", Resource.AddAction);
            builder.AddComponentParameter(19, "Value", Checkbox.Name);
            builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<string>(this, DescriptionChanged));
            builder.AddComponentParameter(21, "Required", true);
            builder.AddComponentParameter(22, "MaxLength", 250);
            builder.AddComponentParameter(23, "FullWidth", true);
            builder.CloseComponent();
        }

        if (ShowActions)
        {
            builder.OpenComponent<BrirobexMenu>(24);
            builder.AddComponentParameter(25, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(26, "ChildContent", (RenderFragment)BuildMenuContent);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    private void BuildMenuContent(RenderTreeBuilder builder)
    {
        // Edit is offered only while the item is not yet in edit mode. Its handler sets IsEditable
        // to true without raising CheckboxUpdated, and the re-render after the EventCallback shows
        // the input. This component only ever sets IsEditable to true.
        if (!Checkbox.IsEditable)
        {
            builder.OpenComponent<BrirobexMenuItem>(27);
            builder.AddComponentParameter(28, "Icon", "icon-edit-05");
            builder.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => { Checkbox.IsEditable = true; }));
            builder.AddAttribute(30, "ChildContent", (RenderFragment)(content => content.AddContent(31, Resource.Edit)));
            builder.CloseComponent();
        }

        if (ConvertToTaskClicked.HasDelegate)
        {
            if (_isTaskEnabled)
            {
                builder.OpenComponent<BrirobexMenuItem>(32);
                builder.AddComponentParameter(33, "Icon", "icon-clipboard-check");
                builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ConvertToTaskClicked.InvokeAsync(Checkbox)));
                // Conversion is disabled while the name is in edit mode. When clicked, the whole
                // CheckboxModel is handed to the parent through ConvertToTaskClicked.
                builder.AddComponentParameter(35, "Disabled", Checkbox.IsEditable);
                builder.AddAttribute(36, "ChildContent", (RenderFragment)(content => content.AddContent(37, Resource.ConvertToTask)));
                builder.CloseComponent();
            }
            else
            {
                // With the feature off, the menu shows a disabled copy of the convert entry with
                // the same icon and text, wrapped in a tooltip showing the paywall message.
                builder.OpenComponent<MudBlazor.MudTooltip>(38);
                builder.AddComponentParameter(39, "Text", Resource.PaywallPropertyCompleteToolTip);
                builder.AddAttribute(40, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<BrirobexMenuItem>(41);
                    tooltip.AddComponentParameter(42, "Icon", "icon-clipboard-check");
                    tooltip.AddComponentParameter(43, "Disabled", true);
                    tooltip.AddAttribute(44, "ChildContent", (RenderFragment)(content => content.AddContent(45, Resource.ConvertToTask)));
                    tooltip.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        // Remove is shown only when the parent supplied OnRemoveClicked, and it is never disabled
        // here.
        if (OnRemoveClicked.HasDelegate)
        {
            builder.OpenComponent<BrirobexMenuItem>(46);
            builder.AddComponentParameter(47, "Icon", "icon-trash-01");
            builder.AddComponentParameter(48, "Destructive", true);
            builder.AddComponentParameter(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRemoveClicked));
            builder.AddAttribute(50, "ChildContent", (RenderFragment)(content => content.AddContent(51, Resource.Remove)));
            builder.CloseComponent();
        }
    }
    #endregion Rendering

    /// <summary>
    /// The model is updated before the parent is notified, so CheckboxUpdated handlers already see
    /// the new checked state.
    /// </summary>
    private async Task IsCheckedChanged(bool value)
    {
        Checkbox.IsChecked = value;
        await CheckboxUpdated.InvokeAsync();
    }

    /// <summary>
    /// Same order for the name: Name is replaced with the input's value, then CheckboxUpdated is
    /// raised.
    /// </summary>
    private async Task DescriptionChanged(string value)
    {
        Checkbox.Name = value;
        await CheckboxUpdated.InvokeAsync();
    }
}
