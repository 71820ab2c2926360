/*
 * Wraps a ConfirmationDialog and sets its default wording and button styles for discarding unsaved
 * changes. Callers go through Show, which passes its arguments on to the wrapped dialog and
 * returns that dialog's result.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class UnsavedChangesDialog
{
    /// <summary>
    /// The rendered markup sets this reference, so Show works only after the component has
    /// rendered.
    /// </summary>
    ConfirmationDialog _confirmationDialogRef;

    [Parameter]
    public string Subheading { get; set; }

    [Parameter]
    public string YesActionText { get; set; } = Resource.DiscardChanges;

    [Parameter]
    public string NoActionText { get; set; } = Resource.Cancel;

    [Parameter]
    public ButtonType YesActionButtonType { get; set; } = ButtonType.Destructive;

    [Parameter]
    public ButtonType NoActionButtonType { get; set; } = ButtonType.Tertiary;
    
    /// <summary>
    /// Passes on just the subheading, the yes text and the yes button type; the wrapped dialog
    /// decides how null arguments are handled.
    /// </summary>
    public async Task<ConfirmationDialog.DialogResult> Show(
        string subheading = null,
        string yesActionText = null,
        ButtonType? yesActionButtonType = null)
    {
        return await _confirmationDialogRef.Show(subheading: subheading, yesActionText: yesActionText, yesActionButtonType: yesActionButtonType);
    }
}
