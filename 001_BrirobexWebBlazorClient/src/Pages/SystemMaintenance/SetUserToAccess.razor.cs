/*
 * Renders a page, passed to the authorization view with the Admin and Agent roles, where the user
 * enters a user id or email and submits it to UserService.SetUserToAccess. Both the Ok button and
 * Enter in the text field lead to Submit. Submit shows a loading state and hands the service
 * response to the ErrorResponseText component captured during rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Portable.Dtos;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/SystemMaintenance/SetUserToAccess")]
public class SetUserToAccess : ComponentBase
{
    [Inject]
    private IUserService UserService { get; set; }
    
    /// <summary>
    /// Bound to the text field and null until the user types. Submit sends it to the service as it
    /// stands, even when it is null.
    /// </summary>
    private string _userIdOrEmailToAccess;
    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it only exists after the first render.
    /// Submit relies on that, since it can only be triggered from rendered controls.
    /// </summary>
    private ErrorResponseText _errorResponseText;
    private bool _loading;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<LoggedInAuthorizeView>(0);
        __builder.AddComponentParameter(1, "Roles", (object)new List<UserRoleType>
        {
            UserRoleType.Admin, UserRoleType.Agent
        });
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<BrirobexPageTitle>(3);
            __builder2.AddComponentParameter(4, "Title", (object)Resource.NavSysAdminAccess);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(5, "\r\n    ");

            __builder2.OpenElement(6, "div");
            __builder2.AddAttribute(7, "class", "d-flex flex-column py-4 form-container");
            __builder2.AddAttribute(8, "b-p0wwlkuvo4");

            __builder2.OpenComponent<BrirobexText>(9);
            __builder2.AddComponentParameter(10, "Size", (object)FontSize.Large);
            __builder2.AddComponentParameter(11, "Class", (object)"mb-4");
            __builder2.AddAttribute(12, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(13, Resource.WhoToAccess);
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(14, "\r\n        ");

            __builder2.OpenComponent<MudTextField<string>>(15);
            // Key presses in the field go to OnKeyDown, which gives Enter the same effect as
            // clicking Ok.
            __builder2.AddComponentParameter(16, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            __builder2.AddComponentParameter(17, "class", "mb-3");
            __builder2.AddComponentParameter(18, "Variant", (object)Variant.Outlined);
            __builder2.AddComponentParameter(19, "Margin", (object)Margin.Dense);
            __builder2.AddComponentParameter(20, "Label", Resource.IdOrEmail);
            __builder2.AddComponentParameter(21, "Value", _userIdOrEmailToAccess);
            __builder2.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => _userIdOrEmailToAccess = __value));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(23, "\r\n        ");

            __builder2.OpenComponent<BrirobexButton>(24);
            __builder2.AddComponentParameter(25, "Loading", (object)_loading);
            __builder2.AddComponentParameter(26, "OnClick", (object)EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Submit));
            __builder2.AddAttribute(27, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(28, Resource.Ok);
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(29, "\r\n        ");

            __builder2.OpenComponent<ErrorResponseText>(30);
            // Stores the rendered ErrorResponseText instance so Submit can clear it and set its
            // message.
            __builder2.AddComponentReferenceCapture(31, __value => _errorResponseText = (ErrorResponseText)__value);
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Forces a render first so the button shows its loading state before the service call. The old
    /// error text is cleared, and then the response itself is handed to SetErrorMessage. _loading
    /// is reset without an explicit StateHasChanged; the re-render comes when Blazor finishes the
    /// event callback that called Submit.
    /// </summary>
    private async Task Submit()
    {
        _loading = true;
        await InvokeAsync(StateHasChanged);
        _errorResponseText.Clear();

        var response = await UserService.SetUserToAccess(_userIdOrEmailToAccess);
        _errorResponseText.SetErrorMessage(response);

        _loading = false;
    }
    
    /// <summary>
    /// Reacts to both the main Enter key and the keypad Enter key; other keys do nothing. The
    /// one-millisecond delay yields before Submit, so other queued work on the component, such as a
    /// value change from the field, can run first.
    /// </summary>
    private async Task OnKeyDown(KeyboardEventArgs e)
    {
        if (e.Code is "Enter" or "NumpadEnter")
        {
            await Task.Delay(1);
            await Submit();
        }
    }
}
