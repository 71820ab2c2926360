/*
 * Shows an icon dialog telling the user that a contractor invite can't be resent yet, giving the
 * time it becomes possible again and one Close button. Visibility is bound two-way: the parent
 * supplies IsVisible and IsVisibleChanged, which pass straight through to BaseIconDialog, and the
 * Close handler sends the hidden state back through the same callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums;
using System;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs
{
    /// <summary>
    /// Dialog explaining that a resend of a contractor invite is not yet available.
    /// </summary>
    public class ResendContractorInviteNotApplicableDialog : ComponentBase
    {
        [Parameter]
        public bool IsVisible { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public DateTime NextAvailableResendUtc { get; set; }

        /// <summary>
        /// The integer arguments are render-tree sequence numbers that Blazor's diffing relies on.
        /// Each must stay fixed and unique within this method, so a newly inserted call needs a
        /// fresh number.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<BaseIconDialog>(0);
            __builder.AddComponentParameter(1, "IsVisible", IsVisible);
            // Wrapping the parent's callback lets BaseIconDialog's own dismiss path notify the
            // parent, so every way of closing keeps the parent's bound flag in step.
            __builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, IsVisibleChanged));
            __builder.AddComponentParameter(3, "Heading", Resource.ResendInviteNotAvailable);
            __builder.AddComponentParameter(4, "Icon", "icon-send-01");
            __builder.AddComponentParameter(5, "Style", "max-width: 450px;");
            __builder.AddComponentParameter(6, "IconColor", IconColor.Red);
            __builder.AddAttribute(7, "Content", (RenderFragment)((builder) =>
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "d-flex flex-column align-center gap-4");
                builder.AddAttribute(10, "style", "text-align: center");
                builder.OpenComponent<BrirobexText>(11);
                builder.AddComponentParameter(12, "Weight", FontWeight.Reduced);
                builder.AddAttribute(13, "ChildContent", (RenderFragment)((builder) =>
                {
                    // ToLocalTime uses the time zone of the process rendering the component and
                    // treats an Unspecified Kind as UTC. The format gives a two-digit day, an
                    // abbreviated month name in the current culture, a four-digit year and 24-hour
                    // time, which fills the resource's placeholder.
                    builder.AddContent(14, string.Format(Resource.ResendInviteNotAvailableExplanation, NextAvailableResendUtc.ToLocalTime().ToString("dd MMM yyyy HH:mm")));
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }));
            __builder.AddAttribute(15, "Actions", (RenderFragment)((builder) =>
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "w100");
                builder.OpenComponent<BrirobexButton>(18);
                builder.AddComponentParameter(19, "Type", ButtonType.Tertiary);
                builder.AddComponentParameter(20, "FullWidth", true);
                builder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    // Clearing the local copy alone would be overwritten on the parent's next
                    // render, so the new value is also pushed to the parent through
                    // IsVisibleChanged.
                    IsVisible = false;
                    await IsVisibleChanged.InvokeAsync(IsVisible);
                }));
                builder.AddAttribute(22, "ChildContent", (RenderFragment)((builder) =>
                {
                    builder.AddContent(23, Resource.Close);
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }
}
