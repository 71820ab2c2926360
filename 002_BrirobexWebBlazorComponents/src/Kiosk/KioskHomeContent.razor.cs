/*
 * Renders the kiosk landing screen: a welcome header with the property name, a prompt, a check-in
 * button, a check-out button and an optional QR code block. The check-in button leads to the
 * check-in phone page through NavigateToNextPage, which builds the URL from KioskService.BaseUrl,
 * PropertyId and AuthCode. The check-out button runs CheckOutAction when one is given, and
 * otherwise goes through the same URL builder to the check-out list. IsLocked shows both buttons
 * as loading and makes NavigateToNextPage do nothing. A blank PropertyName shows a skeleton
 * placeholder in place of the name.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;

namespace Brirobex.WebBlazor.Components.Kiosk
{
    public class KioskHomeContent : ComponentBase
    {
        /// <summary>
        /// Added as a value-less attribute to each plain element so that the component's isolated
        /// stylesheet rules match them; components opened here do not receive it.
        /// </summary>
        private const string ScopeId = "b-r6hmhv4cpp";

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IKioskContentService KioskContentService { get; set; }

        [Inject]
        private IKioskService KioskService { get; set; }

        [Parameter]
        public long PropertyId { get; set; }

        [Parameter]
        public string AuthCode { get; set; }

        [Parameter]
        public bool IsLocked { get; set; }

        /// <summary>
        /// Both button switches default to true, so a parent that passes neither gets two enabled
        /// buttons; each one is negated and passed to its button as Disabled.
        /// </summary>
        [Parameter]
        public bool CanCheckIn { get; set; } = true;

        [Parameter]
        public bool CanCheckOut { get; set; } = true;

        [Parameter]
        public bool IsQrVisible { get; set; }

        [Parameter]
        public string PropertyName { get; set; }
        
        /// <summary>
        /// When set, this replaces the default check-out navigation entirely, and the IsLocked
        /// guard in NavigateToNextPage does not run for it.
        /// </summary>
        [Parameter]
        public Action CheckOutAction { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "kiosk-home");
            builder.AddAttribute(2, ScopeId);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "kiosk-home-inner");
            builder.AddAttribute(5, ScopeId);

            builder.OpenElement(6, "div");
            // The header class gains a size suffix from the name length; for example, a
            // 40-character name gives "kiosk-home-header medium".
            builder.AddAttribute(7, "class", "kiosk-home-header " + GetLongPropertyNameClass(PropertyName));
            builder.AddAttribute(8, ScopeId);
            builder.OpenElement(9, "h4");
            builder.AddAttribute(10, ScopeId);
            builder.AddContent(11, Resource.WelcomeTo);
            builder.CloseElement();
            // A name made only of whitespace counts as missing. The two branches use different
            // sequence numbers, so the renderer treats a switch between skeleton and name as a
            // replacement rather than an update.
            if (string.IsNullOrWhiteSpace(PropertyName))
            {
                builder.OpenComponent<MudSkeleton>(12);
                builder.AddComponentParameter(13, "Class", "property-name-skeleton");
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(14, "h4");
                builder.AddAttribute(15, ScopeId);
                builder.AddContent(16, PropertyName);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(18, "h6");
            builder.AddAttribute(19, "class", "kiosk-home-subheader");
            builder.AddAttribute(20, ScopeId);
            builder.AddContent(21, Resource.SelectAnOption);
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "check-in-out-buttons");
            builder.AddAttribute(25, ScopeId);

            builder.OpenComponent<KioskHomeLargeButton>(26);
            builder.AddComponentParameter(27, "Text", Resource.CheckIn);
            builder.AddComponentParameter(28, "Icon", "icon-log-in-04");
            builder.AddComponentParameter(29, "Disabled", !CanCheckIn);
            builder.AddComponentParameter(30, "IsPrimary", true);
            // Using this component as the receiver makes it re-render after the click is handled.
            builder.AddComponentParameter(31, "OnButtonClicked",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToNextPage("checkin/phone")));
            builder.AddComponentParameter(32, "IsLoading", IsLocked);
            builder.CloseComponent();

            builder.OpenComponent<KioskHomeLargeButton>(34);
            builder.AddComponentParameter(35, "Text", Resource.CheckOut);
            builder.AddComponentParameter(36, "Icon", "icon-log-out-04");
            builder.AddComponentParameter(37, "Disabled", !CanCheckOut);
            builder.AddComponentParameter(38, "IsPrimary", false);
            builder.AddComponentParameter(39, "OnButtonClicked",
                EventCallback.Factory.Create<MouseEventArgs>(this, CheckOutAction ?? new Action(NavigateToCheckOutPage)));
            builder.AddComponentParameter(40, "IsLoading", IsLocked);
            builder.CloseComponent();

            builder.CloseElement();

            // The QR block receives only PropertyId and AuthCode, and it is left out of the tree
            // entirely while IsQrVisible is false.
            if (IsQrVisible)
            {
                builder.OpenComponent<QRCodeWithOverlay>(41);
                builder.AddComponentParameter(42, "PropertyId", PropertyId);
                builder.AddComponentParameter(43, "AuthCode", AuthCode);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void NavigateToNextPage(string nextPage)
        {
            // Clicks made while IsLocked is true stop here without navigating.
            if (IsLocked) return;

            // For example, PropertyId 42, AuthCode "abc" and nextPage "checkin/phone" give
            // "/{BaseUrl}/42/abc/checkin/phone", with BaseUrl inserted exactly as the kiosk
            // service returns it.
            NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/{nextPage}");
        }

        /// <summary>
        /// Lengths over 50 give "long", lengths from 31 to 50 give "medium", and null or a length
        /// of 30 or less give an empty suffix; for example, 51 characters give "long" and exactly
        /// 30 give "".
        /// </summary>
        private string GetLongPropertyNameClass(string propertyName)
        {
            if (propertyName == null) return "";
            if (propertyName.Length > 50) return "long";
            if (propertyName.Length > 30) return "medium";
            return "";
        }

        /// <summary>
        /// Fallback for the check-out button when no CheckOutAction is supplied; it still respects
        /// IsLocked through NavigateToNextPage.
        /// </summary>
        private void NavigateToCheckOutPage()
        {
            NavigateToNextPage("checkout/list");
        }

    }
}
