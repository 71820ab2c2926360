/*
 * Renders a warning telling the visitor to phone a contact before entering. The page shows an
 * error-colored alert icon, a heading and explanation, the contact's first name and phone number
 * beside a phone avatar, and a closing note on wider screens. Data comes from the Contact
 * parameter and the injected kiosk service. The service's IsCheckInLink flag decides whether the
 * phone number is a tel: link or plain bold text. Two MudHidden wrappers with the same breakpoint,
 * one inverted, swap between a 120px and an 80px icon by screen width. Everything is built in
 * BuildRenderTree, with no event handlers or lifecycle overrides.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.CheckInQuestions
{
    public class CallBeforeEnteringWarning : ComponentBase
    {
        [Parameter]
        public ContactDto Contact { get; set; }

        [Inject]
        private IKioskService _kioskService { get; set; }

        /// <summary>
        /// Sequence numbers run from 0 to 93 across the outer builder and the nested fragments;
        /// each must stay unique and fixed per call site for Blazor's diffing to match frames
        /// between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column align-center gap-4");

            // MudHidden hides its content at the given breakpoint and Invert flips that, so this
            // 120px icon shows only at MdAndUp. The next, non-inverted MudHidden shows the 80px
            // copy only below that breakpoint, so exactly one icon appears at any width.
            builder.OpenComponent<MudHidden>(2);
            builder.AddComponentParameter(3, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddComponentParameter(4, "Invert", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(6);
                content.AddComponentParameter(7, "Style", "font-size: 120px;");
                content.AddComponentParameter(8, "Color", Color.Error);
                content.AddComponentParameter(9, "Icon", "icon-alert-triangle");
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n    ");

            builder.OpenComponent<MudHidden>(11);
            builder.AddComponentParameter(12, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(14);
                content.AddComponentParameter(15, "Style", "font-size: 80px;");
                content.AddComponentParameter(16, "Color", Color.Error);
                content.AddComponentParameter(17, "Icon", "icon-alert-triangle");
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\r\n    ");

            // ResponsiveText receives a Typo, an InvertTypo and a Breakpoint; the heading pairs h1
            // with h3, and each later ResponsiveText repeats this pattern with smaller pairs.
            builder.OpenComponent<ResponsiveText>(19);
            builder.AddComponentParameter(20, "Typo", Typo.h1);
            builder.AddComponentParameter(21, "InvertTypo", Typo.h3);
            builder.AddComponentParameter(22, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddComponentParameter(23, "Color", Color.Error);
            builder.AddComponentParameter(24, "Align", Align.Center);
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(26, Resource.CallBeforeEntering);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\r\n    ");

            builder.OpenComponent<ResponsiveText>(28);
            builder.AddComponentParameter(29, "Typo", Typo.h4);
            builder.AddComponentParameter(30, "InvertTypo", Typo.h5);
            builder.AddComponentParameter(31, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddComponentParameter(32, "Align", Align.Center);
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(34, Resource.SomethingIsntRight);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(35, "\r\n    ");

            builder.OpenComponent<ResponsiveText>(36);
            builder.AddComponentParameter(37, "Typo", Typo.h4);
            builder.AddComponentParameter(38, "InvertTypo", Typo.h5);
            builder.AddComponentParameter(39, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddComponentParameter(40, "Align", Align.Center);
            builder.AddAttribute(41, "ChildContent", (RenderFragment)(content =>
            {
                // The sentence is split into two resources around the bold first name, with
                // explicit spaces between the parts; a null Contact or FirstName adds no text,
                // leaving an empty bold element between two spaces.
                content.AddContent(42, Resource.PleaseContactBeforeEntering1);
                content.AddContent(43, " ");
                content.OpenElement(44, "b");
                content.AddContent(45, Contact?.FirstName);
                content.CloseElement();
                content.AddContent(46, " ");
                content.AddContent(47, Resource.PleaseContactBeforeEntering2);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(48, "\r\n    ");

            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "d-flex flex-row align-center gap-4 py-4");

            builder.OpenComponent<MudAvatar>(51);
            builder.AddComponentParameter(52, "Size", Size.Large);
            builder.AddComponentParameter(53, "Color", Color.Primary);
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudIcon>(55);
                content.AddComponentParameter(56, "Size", Size.Large);
                content.AddComponentParameter(57, "Style", "color: var(--web-white);");
                content.AddComponentParameter(58, "Icon", "icon-phone-call-01");
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(59, "\r\n        ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "d-flex flex-column");

            builder.OpenComponent<ResponsiveText>(62);
            builder.AddComponentParameter(63, "Typo", Typo.h5);
            builder.AddComponentParameter(64, "InvertTypo", Typo.h6);
            builder.AddComponentParameter(65, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(66, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(67, "b");
                // Here the name falls back to an empty string explicitly, so the bold element
                // holds empty text when no name is present.
                content.AddContent(68, Contact?.FirstName ?? "");
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(69, "\r\n            ");

            builder.OpenComponent<ResponsiveText>(70);
            builder.AddComponentParameter(71, "Typo", Typo.h5);
            builder.AddComponentParameter(72, "InvertTypo", Typo.h6);
            builder.AddComponentParameter(73, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(74, "ChildContent", (RenderFragment)(content =>
            {
                // On a check-in link the number is wrapped in an anchor whose href is "tel:" plus
                // the number, which lets a device offer to dial it; otherwise the number is plain
                // bold text. With a null Contact the concatenation yields just "tel:", since a
                // null string adds nothing.
                if (_kioskService.IsCheckInLink)
                {
                    content.OpenElement(75, "a");
                    content.AddAttribute(76, "href", "tel:" + Contact?.PhoneNumber);
                    content.OpenElement(77, "b");
                    content.AddContent(78, Contact?.PhoneNumber);
                    content.CloseElement();
                    content.CloseElement();
                }
                else
                {
                    content.OpenElement(79, "b");
                    content.AddContent(80, Contact?.PhoneNumber);
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();

            // The first close ends the column holding the name and number; the second ends the row
            // that also holds the avatar.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(81, "\r\n    ");

            // With Breakpoint SmAndUp and Invert set, the notified note shows only at SmAndUp
            // widths and is hidden on the smallest screens.
            builder.OpenComponent<MudHidden>(82);
            builder.AddComponentParameter(83, "Breakpoint", Breakpoint.SmAndUp);
            builder.AddComponentParameter(84, "Invert", true);
            builder.AddAttribute(85, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<ResponsiveText>(86);
                content.AddComponentParameter(87, "Typo", Typo.body1);
                content.AddComponentParameter(88, "InvertTypo", Typo.body2);
                content.AddComponentParameter(89, "Breakpoint", Breakpoint.MdAndUp);
                content.AddComponentParameter(90, "Class", "pt-4");
                content.AddComponentParameter(91, "Align", Align.Center);
                // The lambda parameter is named inner because content is already the enclosing
                // fragment's builder; the note's text is added to this innermost builder.
                content.AddAttribute(92, "ChildContent", (RenderFragment)(inner =>
                {
                    inner.AddContent(93, Resource.TheOwnerAndContactNotified);
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // Closes the outer column div opened first, which wraps every element rendered above.
            builder.CloseElement();
        }
    }
}
