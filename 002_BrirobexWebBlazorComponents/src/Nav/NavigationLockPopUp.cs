/*
 * Guards against leaving the current page. A NavigationLock asks the browser to confirm external
 * navigation and sends each internal navigation through OnBeforeInternalNavigation. That handler
 * cancels the navigation, stores its target and opens a dialog. Cancel closes the dialog, while
 * Leave sets _continueNavigation and starts the navigation to the stored target again, which the
 * handler then lets through. The three fields are the only shared state, and each callback
 * re-renders the component after it runs.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Nav;

public class NavigationLockPopUp : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Drives the dialog's IsVisible. It is set by the navigation handler, the dialog's own change
    /// callback and Cancel.
    /// </summary>
    private bool _dialogVisible;
    /// <summary>
    /// Once true, OnBeforeInternalNavigation returns early, so the navigation started by
    /// OnConfirmClicked is not cancelled again.
    /// </summary>
    private bool _continueNavigation;
    /// <summary>
    /// Target URL captured when a navigation is blocked. It is empty until the first block and is
    /// overwritten by each later one.
    /// </summary>
    private string _target = "";
    
    /// <summary>
    /// When true, internal navigations pass without the dialog, while external navigation still
    /// asks the browser for confirmation.
    /// </summary>
    public bool BypassForInternalNavigation { get; set; }
    
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<NavigationLock>(0);
        // True makes the browser show its own confirmation when leaving the app or reloading,
        // separate from this component's dialog.
        __builder.AddComponentParameter(1, "ConfirmExternalNavigation", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
        // This component is the receiver, so it re-renders after the handler runs and the newly
        // visible dialog appears.
        __builder.AddComponentParameter(2, "OnBeforeInternalNavigation", (object) Microsoft.AspNetCore.Components.EventCallback.Factory.Create<LocationChangingContext>((object) this, new Action<LocationChangingContext>(OnBeforeInternalNavigation)));
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n");
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Dialogs.BaseDialog>(4);
        __builder.AddComponentParameter(5, "IsVisible", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(this._dialogVisible));
        __builder.AddComponentParameter(6, "IsVisibleChanged", (object) Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object) this, new Action<bool>(this.DialogVisibleChanged)));
        __builder.AddComponentParameter(7, "CardStyle", (object) "Padding: 36px;");
        __builder.AddComponentParameter(8, "Heading", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::Brirobex.WebBlazor.Components.Resources.Resource.NavigationLockPopUpHeader));
        __builder.AddComponentParameter(9, "HeaderStyle", (object) "padding-left: 0px;");
        __builder.AddComponentParameter(10, "Closeable", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
        __builder.AddAttribute(11, "Body", (RenderFragment) (__builder2 =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudText>(12);
            __builder2.AddComponentParameter(13, "Class", (object) "pb-8");
            __builder2.AddAttribute(14, "ChildContent", (RenderFragment) (__builder3 =>
            {
                __builder3.AddContent(15, global::Brirobex.WebBlazor.Components.Resources.Resource.NavigationLockPopUpContent);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(16, "\r\n    ");
            __builder2.OpenElement(17, "div");
            __builder2.AddAttribute(18, "class", "d-flex gap-2 justify-end pb-4");
            __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Buttons.BrirobexButton>(19);
            __builder2.AddComponentParameter(20, "Type", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonType>(ButtonType.Secondary));
            __builder2.AddComponentParameter(21, "OnClick", (object) Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object) this, new Action(this.OnCancelClicked)));
            __builder2.AddComponentParameter(22, "FullWidth", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder2.AddAttribute(23, "ChildContent", (RenderFragment) (__builder3 =>
            {
                __builder3.AddContent(24, global::Brirobex.WebBlazor.Components.Resources.Resource.Cancel);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(25, "\r\n        ");
            __builder2.OpenComponent<global::Brirobex.WebBlazor.Components.Buttons.BrirobexButton>(26);
            __builder2.AddComponentParameter(27, "Type", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonType>(ButtonType.Primary));
            __builder2.AddComponentParameter(28, "OnClick", (object) Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object) this, new Action(this.OnConfirmClicked)));
            __builder2.AddComponentParameter(29, "FullWidth", (object) global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder2.AddAttribute(30, "ChildContent", (RenderFragment) (__builder3 =>
            {
                __builder3.AddContent(31, global::Brirobex.WebBlazor.Components.Resources.Resource.Leave);
            }
            ));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
    
    private void OnBeforeInternalNavigation(LocationChangingContext context)
    {
        // Example: with BypassForInternalNavigation false and no earlier confirm, a link click
        // falls through to block and prompt. After Leave, the repeated NavigateTo reaches this
        // check and returns, so the navigation proceeds.
        if (_continueNavigation || BypassForInternalNavigation) return;
        _dialogVisible = true;
        _target = context.TargetLocation;
        // The target is kept so OnConfirmClicked can replay exactly this navigation.
        context.PreventNavigation();
    }

    private void DialogVisibleChanged(bool dialogVisible)
    {
        // Keeps the field in step when the dialog changes its own visibility, so the next render
        // does not reopen it.
        _dialogVisible = dialogVisible;
    }

    private void OnCancelClicked()
    {
        // Only hides the dialog. The blocked navigation stays cancelled, and _target is kept until
        // the next block replaces it.
        _dialogVisible = false;
    }

    private void OnConfirmClicked()
    {
        // Must be set before NavigateTo, because that call runs OnBeforeInternalNavigation again,
        // which would otherwise cancel it and reopen the dialog.
        _continueNavigation = true;
        NavigationManager.NavigateTo(_target);
    }
}
