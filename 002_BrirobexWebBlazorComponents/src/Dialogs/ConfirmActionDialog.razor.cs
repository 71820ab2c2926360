/*
 * Declares the parameters and action handler for a confirmation dialog whose defaults suit
 * deletions: a trash icon, danger colour, delete text and a destructive button. Visibility can be
 * bound two-way through IsVisible and IsVisibleChanged. Confirming runs the parent's action
 * callback and then closes the dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class ConfirmActionDialog: ComponentBase
{
    [Parameter]
    public bool IsVisible { get; set; }
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter] 
    public string? Heading { get; set; }

    [Parameter]
    public string? Subheading { get; set; }

    [Parameter]
    public string? Icon { get; set; } = "icon-trash-01";
    [Parameter]
    public IconColor IconColor { get; set; } = IconColor.Danger;

    [Parameter]
    public string? ImageUrl { get; set; }

    [Parameter]
    public RenderFragment? Body { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnActionClicked { get; set; }

    /// <summary>
    /// The default label comes from the localized resource and is read when the component instance
    /// is created.
    /// </summary>
    [Parameter] 
    public string ActionText { get; set; } = Resource.Delete;

    [Parameter]
    public ButtonType ActionButtonType { get; set; } = ButtonType.Destructive;

    [Parameter]
    public ButtonType CancelButtonType { get; set; } = ButtonType.Tertiary;

    [Parameter]
    public string WidthStyle { get; set; } = "max-width: 400px;";

    [Parameter]
    public bool HasCloseIcon { get; set; } = true;

    /// <summary>
    /// The parent's action is awaited first, so the dialog stays open until it completes. If the
    /// callback throws, the close steps below are skipped.
    /// </summary>
    private async Task OnAction()
    {
        await OnActionClicked.InvokeAsync();
        // Sets local state and raises IsVisibleChanged, so a parent bound to IsVisible receives
        // the new value.
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
    }
}
