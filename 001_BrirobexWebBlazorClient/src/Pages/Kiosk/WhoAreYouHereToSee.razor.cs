/*
 * Shows a kiosk page where a visitor picks the host they are visiting from an autocomplete list,
 * or skips that step, before reaching the check-in success page. OnInitializedAsync loads the
 * property's hosts as id/name pairs and sorts them. The selection lives in _selectedUser. Each
 * render uses it to choose between a prompt and a confirmation naming the host, and to label the
 * footer button Next or Skip. Both the autocomplete's Submit and the footer button call NextPage.
 * NextPage notifies the chosen host, if any, and then navigates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk
{
    [Layout(typeof(KioskLayout))]
    [Route("/kiosk/{PropertyId:long}/{AuthCode}/visiting")]
    [Route("/checkIn/{PropertyId:long}/{AuthCode}/visiting")]
    [Route("/Kiosk/{PropertyId:long}/{AuthCode}/WhoAreYouHereToSee")]
    [Route("/CheckIn/{PropertyId:long}/{AuthCode}/WhoAreYouHereToSee")]
    public class WhoAreYouHereToSee : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private IKioskContentService KioskContentService { get; set; } = null!;

        [Inject]
        private IKioskService KioskService { get; set; } = null!;

        [Parameter]
        public long PropertyId { get; set; }

        [Parameter]
        public string AuthCode { get; set; }


        private List<KeyValuePair<long, string>> _availableUsers = new();
        /// <summary>
        /// Starts as the default pair, with Key 0 and a null Value, which the page treats as "no
        /// host chosen".
        /// </summary>
        private KeyValuePair<long, string> _selectedUser;

        /// <summary>
        /// Set by NextPage and never cleared, because the page navigates away right after.
        /// </summary>
        private bool _loading;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskTemplate>(0);
            builder.AddComponentParameter(1, "PropertyId", PropertyId);
            builder.AddComponentParameter(2, "AuthCode", AuthCode);
            builder.AddComponentParameter(3, "Heading", Resource.WhoAreYouSeeing);
            builder.AddComponentParameter(4, "KioskSecondsBeforeAutoRedirect", 120);
            builder.AddAttribute(5, "Body", (RenderFragment)RenderBody);
            builder.AddAttribute(41, "FooterRight", (RenderFragment)RenderFooterRight);
            builder.CloseComponent();
        }

        private void RenderBody(RenderTreeBuilder builder)
        {
            // An empty host list replaces the autocomplete with a message. The help text below is
            // still rendered.
            if (!_availableUsers.Any())
            {
                builder.OpenComponent<MudText>(6);
                builder.AddComponentParameter(7, "Typo", Typo.body1);
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, Resource.NoHostsFound)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<KioskAutocomplete>(10);
                builder.AddComponentParameter(11, "AvailableUsers", _availableUsers);
                // Pressing submit inside the autocomplete follows the same path as the footer
                // button.
                builder.AddComponentParameter(12, "Submit", EventCallback.Factory.Create(this, NextPage));
                builder.AddComponentParameter(13, "SelectedUser", _selectedUser);
                builder.AddComponentParameter(14, "SelectedUserChanged",
                    EventCallback.Factory.Create<KeyValuePair<long, string>>(this, value => { _selectedUser = value; }));
                builder.CloseComponent();
            }

            builder.OpenElement(15, "div");

            builder.OpenComponent<BrirobexText>(16);
            builder.AddComponentParameter(17, "Size", FontSize.Sm);
            builder.AddComponentParameter(18, "Responsive", true);
            builder.AddComponentParameter(19, "Class", "mt-2");
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(21, Resource.UserNotFoundFromSearchPart1)));
            builder.CloseComponent();

            // IsNullOrWhiteSpace also covers the default pair's null Value, so the prompt shows
            // until a named host is chosen.
            if (string.IsNullOrWhiteSpace(_selectedUser.Value))
            {
                builder.OpenComponent<BrirobexText>(22);
                builder.AddComponentParameter(23, "Size", FontSize.Sm);
                builder.AddComponentParameter(24, "Responsive", true);
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(26, Resource.UserNotFoundFromSearchPart2)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<BrirobexText>(27);
                builder.AddComponentParameter(28, "Size", FontSize.Lg);
                builder.AddComponentParameter(29, "Responsive", true);
                builder.AddComponentParameter(30, "Weight", FontWeight.SemiBold);
                builder.AddComponentParameter(31, "Class", "mt-5");
                builder.AddAttribute(32, "ChildContent", (RenderFragment)(content => content.AddContent(33, Resource.Greeat)));
                builder.CloseComponent();

                builder.OpenComponent<BrirobexText>(35);
                builder.AddComponentParameter(36, "Size", FontSize.Lg);
                builder.AddComponentParameter(37, "Responsive", true);
                builder.AddComponentParameter(38, "Weight", FontWeight.SemiBold);
                // The chosen host's display name is formatted into the localized notification
                // sentence.
                builder.AddAttribute(39, "ChildContent", (RenderFragment)(content => content.AddContent(40, string.Format(Resource.WeWillNotifyTheHost, _selectedUser.Value))));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderFooterRight(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskFooterButton>(42);
            builder.AddComponentParameter(43, "Text", NextButtonText);
            builder.AddComponentParameter(44, "IconEnd", "icon-chevron-right");
            builder.AddComponentParameter(45, "Color", KioskButtonColor.Primary);
            builder.AddComponentParameter(46, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, NextPage));
            // Feeds the loading indicator. The button is disabled while the host notification
            // request is in flight, which blocks a second click from sending another notification.
            builder.AddComponentParameter(47, "Loading", _loading);
            builder.AddComponentParameter(48, "Disabled", _loading);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            var users = await KioskContentService.GetPropertyHosts(PropertyId.ToString(), AuthCode);
            // Sorts by name, then by id, so hosts with the same name keep a stable order. For
            // example, (7,"Sam") comes before (9,"Sam").
            _availableUsers = users.OrderBy(kvp => kvp.Value).ThenBy(kvp => kvp.Key).ToList();
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Shows Next only when the selected key matches a loaded host; otherwise it shows Skip.
        /// </summary>
        private string NextButtonText => _availableUsers.Any(x => x.Key == _selectedUser.Key)
            ? Resource.Next
            : Resource.Skip;

        private async Task NextPage()
        {
            _loading = true;
            // FirstOrDefault returns a default pair when nothing matches, so userId becomes 0 and
            // the notification is skipped.
            var userId = _availableUsers.FirstOrDefault(x => x.Key == _selectedUser.Key).Key;
            if (userId != default)
            {
                // The visitor id comes from the kiosk service's current user, which must already
                // be set by an earlier step.
                var dto = new NotifyHostRequestDto
                {
                    HostUserId = userId,
                    VisitorUserId = KioskService.CurrentUser.Id
                };
                await KioskService.NotifyHosts(PropertyId.ToString(), AuthCode, dto);
            }

            // Both the notify and skip paths end here, passing the property, auth code and the
            // service's IsCheckInLink flag to build the success URL.
            NavigationManager.NavigateTo(Components.Constants.PageUrls.Kiosk.KioskCheckInSuccess(PropertyId, AuthCode, KioskService.IsCheckInLink));
        }
    }
}
