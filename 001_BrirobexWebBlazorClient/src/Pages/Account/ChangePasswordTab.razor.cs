/*
 * Lets the signed-in user change their password through a form built by hand in BuildRenderTree
 * rather than in markup. The three inputs write into the shared _model, and the new-password field
 * reports whether the password is valid into _isPasswordValid. CanSubmit and ChangesMade are
 * computed from those two on every render to enable or disable Save and Cancel. EditForm
 * validation sends a valid submit to Submit, which calls UserService and resets the model on
 * success, and an invalid submit to InvalidSubmit, which sets a warning. Cancel asks for
 * confirmation through a dialog whose reference is captured during rendering, and only then clears
 * the form.
 */
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Account;
using Portable.Dtos.User;
using Microsoft.AspNetCore.Components.Authorization;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Buttons;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Client.Pages.Account;

public class ChangePasswordTab : ComponentBase
{
    /// <summary>
    /// Replaced rather than cleared after a successful save or a confirmed cancel, so the inputs
    /// and EditForm pick up the new empty instance on the next render.
    /// </summary>
    ChangePasswordDto _model = new ();

    /// <summary>
    /// Written only by PasswordField through IsValidChanged; it is the sole check on the new
    /// password that CanSubmit uses.
    /// </summary>
    bool _isPasswordValid;

    /// <summary>
    /// Shown under the inputs in error colour; cleared at the start of each submit and on a
    /// confirmed cancel.
    /// </summary>
    string _warningText;

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it is null until the first render has
    /// run; Cancel depends on it.
    /// </summary>
    ConfirmationDialog _confirmationDialogRef;

    [Parameter]
    public UserInfoDto CurrentUser { get; set; }
    
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IUserService UserService { get; set; }

    /// <summary>
    /// NewPassword emptiness is not tested here, only through _isPasswordValid; e.g. a valid new
    /// password with current "a" and an empty confirm leaves Save disabled.
    /// </summary>
    private bool CanSubmit => _isPasswordValid && !string.IsNullOrEmpty(_model.CurrentPassword) &&
                              !string.IsNullOrEmpty(_model.ConfirmPassword);

    /// <summary>
    /// True as soon as any one field has text, which is what enables Cancel.
    /// </summary>
    private bool ChangesMade => !string.IsNullOrEmpty(_model.CurrentPassword) ||
                                !string.IsNullOrEmpty(_model.NewPassword) ||
                                !string.IsNullOrEmpty(_model.ConfirmPassword);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ConfirmationDialog>(0);
        builder.AddAttribute(1, "Icon", "icon-save-01");
        builder.AddAttribute(2, "IconColor", IconColor.Warning);
        builder.AddAttribute(3, "Heading", Resource.DiscardChanges);
        builder.AddAttribute(4, "Subheading", Resource.DiscardChangesWarning);
        builder.AddAttribute(5, "YesActionButtonType", ButtonType.Primary);
        builder.AddAttribute(6, "NoActionText", Resource.KeepEditing);
        builder.AddComponentReferenceCapture(7, dialog => _confirmationDialogRef = (ConfirmationDialog)dialog);
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "d-flex flex-column pt-3 pb-16 pl-4");

        builder.OpenComponent<PageHeader>(10);
        builder.AddAttribute(11, "Header", Resource.Password);
        builder.AddAttribute(12, "SubHeader", Resource.ChangePasswordSubHeading);
        builder.AddAttribute(13, "ShowDivider", true);
        builder.CloseComponent();

        builder.OpenComponent<EditForm>(14);
        builder.AddAttribute(15, "Model", _model);
        // EditForm calls exactly one of these two per submit, depending on whether the validators
        // pass.
        builder.AddAttribute(16, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
        builder.AddAttribute(17, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, InvalidSubmit));
        // The EditContext is ignored; the whole form body is rebuilt from _model on each render.
        builder.AddAttribute(18, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
        builder.CloseComponent();

        builder.CloseElement();
    }

    void RenderForm(RenderTreeBuilder builder)
    {
        // Enables data-annotation validation of ChangePasswordDto on the form's EditContext, which
        // decides between Submit and InvalidSubmit.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(1);
        builder.AddAttribute(2, "Elevation", 0);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderFormContent);
        builder.CloseComponent();
    }

    void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-4 py-8");

        builder.OpenComponent<BrirobexInput<string>>(2);
        builder.AddAttribute(3, "InputType", InputType.Password);
        builder.AddAttribute(4, "Label", Resource.CurrentPassword);
        builder.AddAttribute(5, "Required", true);
        builder.AddAttribute(6, "Value", _model.CurrentPassword);
        builder.AddAttribute(7, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => _model.CurrentPassword = value));
        builder.CloseComponent();

        builder.OpenComponent<PasswordField>(8);
        builder.AddAttribute(9, "Label", Resource.NewPassword);
        builder.AddAttribute(10, "Value", _model.NewPassword);
        builder.AddAttribute(11, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => _model.NewPassword = value));
        // Two-way binding of validity, so CanSubmit follows the password rules that PasswordField
        // checks.
        builder.AddAttribute(12, "IsValid", _isPasswordValid);
        builder.AddAttribute(13, "IsValidChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => _isPasswordValid = value));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexInput<string>>(14);
        builder.AddAttribute(15, "Immediate", true);
        builder.AddAttribute(16, "Label", Resource.ConfirmPassword);
        builder.AddAttribute(17, "InputType", InputType.Password);
        builder.AddAttribute(18, "Required", true);
        builder.AddAttribute(19, "Value", _model.ConfirmPassword);
        builder.AddAttribute(20, "ValueChanged",
            EventCallback.Factory.Create<string>(this, (string value) => _model.ConfirmPassword = value));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(21);
        builder.AddAttribute(22, "Color", (FontColor?)FontColor.Error);
        builder.AddAttribute(23, "Size", FontSize.Small);
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(0, _warningText)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "d-flex flex-row justify-space-between");

        builder.OpenComponent<MudLink>(27);
        builder.AddAttribute(28, "Href", PageUrls.ForgotPassword());
        builder.AddAttribute(29, "class", "forgot-password-link");
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(link => link.AddContent(0, Resource.ForgotPassword)));
        builder.CloseComponent();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "d-flex gap-3");

        builder.OpenComponent<BrirobexButton>(33);
        builder.AddAttribute(34, "Type", ButtonType.Secondary);
        // A plain button type keeps Cancel from submitting the surrounding form.
        builder.AddAttribute(35, "HtmlButtonType", MudBlazor.ButtonType.Button);
        builder.AddAttribute(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(37, "Disabled", !ChangesMade);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(button => button.AddContent(0, Resource.Cancel)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(39);
        // Submitting runs EditForm validation first, so Submit is reached only for a valid model.
        builder.AddAttribute(40, "HtmlButtonType", MudBlazor.ButtonType.Submit);
        builder.AddAttribute(41, "Disabled", !CanSubmit);
        builder.AddAttribute(42, "ChildContent", (RenderFragment)(button => button.AddContent(0, Resource.Save)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Reads CurrentUser.UserId, so the parent must supply CurrentUser. A false result keeps the
    /// typed values so the user can retry; no message is shown here.
    /// </summary>
    async Task Submit()
    {
        _warningText = "";
        var result = await UserService.ChangePassword(CurrentUser.UserId, _model);

        if (result)
        {
            // A fresh model empties all three inputs, which disables both buttons again.
            _model = new ChangePasswordDto();
            Snackbar.Add(Resource.Saved, Severity.Success);
        }
    }

    void InvalidSubmit()
    {
        // E.g. new "abc" with confirm "abd" gives PasswordMismatch; matching values that still
        // fail validation give FormInvalid.
        _warningText = _model.ConfirmPassword != _model.NewPassword ? Resource.PasswordMismatch : Resource.FormInvalid;
    }

    async Task Cancel()
    {
        // Any answer other than Yes leaves the user's edits untouched.
        var result = await _confirmationDialogRef.Show();
        if (result != ConfirmationDialog.DialogResult.Yes)
        {
            return;
        }

        _warningText = "";
        _model = new ChangePasswordDto();
        // Rerenders through the dispatcher so the inputs show the empty model after the awaited
        // dialog.
        await InvokeAsync(StateHasChanged);
    }
}
