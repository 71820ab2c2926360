/*
 * Renders an incident's activity log as a timeline of audit entries taken from an
 * IncidentHistoryDataProvider, with a per-entry dialog listing field changes. OnParametersSet
 * subscribes to the provider's StateHasChanged event and pulls its current audits at once; each
 * later event replaces Audits and _auditCount and schedules a re-render. After the first render, a
 * scroll wrapper watches the container div found by _id. When that div is scrolled to the bottom,
 * the wrapper asks the provider for more audits, and the provider's event then brings the new
 * entries in. Whether a dialog shows depends on each model's IsDialogOpen flag, which the View
 * button, the backdrop and the close button flip.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MudBlazor;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Extensions;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Incidents
{
    public class IncidentHistoryLog : ComponentBase
    {
        /// <summary>
        /// Created on the first render, because the interop needs the rendered div. It stays null
        /// until then.
        /// </summary>
        private DivScrollInteropWrapper _scrollWrapper;
        /// <summary>
        /// After each provider event this holds the provider's own list object, not a copy.
        /// </summary>
        private List<IncidentAuditModel> Audits { get; set; } = new();

        /// <summary>
        /// The number of entries drawn. It is set together with Audits in
        /// DataProvider_OnStateHasChanged, so the loop draws the count taken at the last provider
        /// event.
        /// </summary>
        private int _auditCount;
        /// <summary>
        /// A fresh GUID per component instance, so the scroll listener finds this log's div even
        /// when several logs are on one page.
        /// </summary>
        private string _id = Guid.NewGuid().ToString();

        [Parameter] public string Class { get; set; }
        /// <summary>
        /// May be null. In that case nothing is loaded, the log shows only its heading, and
        /// LoadMoreAudits does nothing.
        /// </summary>
        [Parameter] public IncidentHistoryDataProvider DataProvider { get; set; }

        [Inject] private IJSRuntime JsRuntime { get; set; }

        private const int PageSize = 20;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // A null Class leaves "activity-log " with a trailing space, which is harmless in a
            // class list.
            __builder.AddAttribute(1, "class", "activity-log " + Class);
            __builder.AddAttribute(2, "id", _id);
            __builder.AddAttribute(3, "b-3b73qzuttd");
            __builder.OpenElement(4, "h6");
            __builder.AddAttribute(5, "class", "body-2 font-semi-bold text-primary pb-6");
            __builder.AddAttribute(6, "b-3b73qzuttd");
            __builder.AddContent(7, Resource.ActivityLog);
            __builder.CloseElement();

            for (int i = 0; i < _auditCount; i++)
            {
                // audit is declared inside the loop, so each click lambda below captures its own
                // entry and opens or closes only that entry's dialog.
                var audit = Audits[i];
                // Marks only the final entry. With three audits, only index 2 gets "last-item",
                // which lets styling end the timeline line there.
                var itemClass = i == Audits.Count - 1 ? "last-item" : "";
                var toggleClass = audit.HasChanges ? "" : "disabled";
                var dialogClass = audit.IsDialogOpen ? "open" : "closed";
                // Converts to the local time zone of the process running the component. Both
                // displayed timestamps format this one value.
                var occurredLocal = audit.Dto.OccurredUtc.ToLocalTime();

                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "activity-log-item " + itemClass);
                __builder.AddAttribute(10, "b-3b73qzuttd");

                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "activity-log-item-toggle " + toggleClass);
                __builder.AddAttribute(13, "b-3b73qzuttd");
                __builder.AddMarkupContent(14, "<div class=\"timeline-dot\" b-3b73qzuttd><div class=\"inner-dot\" b-3b73qzuttd></div></div>\r\n                <div class=\"item-timeline\" b-3b73qzuttd></div>");
                __builder.CloseElement();
                __builder.AddMarkupContent(15, "\r\n            ");

                __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "class", "activity-log-item-content");
                __builder.AddAttribute(18, "b-3b73qzuttd");

                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "body-2 text-primary font-semi-bold");
                __builder.AddAttribute(21, "b-3b73qzuttd");
                __builder.AddContent(22, audit.ChangeTitle);
                __builder.CloseElement();
                __builder.AddMarkupContent(23, "\r\n                ");

                __builder.OpenElement(24, "div");
                __builder.AddAttribute(25, "class", "caption-1 text-secondary three-line-ellipsis");
                __builder.AddAttribute(26, "b-3b73qzuttd");
                __builder.AddContent(27, audit.ChangeSummary);
                __builder.CloseElement();

                // Entries without changes get no View button; OpenDialog repeats the same check.
                if (audit.HasChanges)
                {
                    __builder.OpenElement(28, "button");
                    __builder.AddAttribute(29, "class", "caption-1 link-button");
                    __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(audit)));
                    __builder.AddAttribute(31, "b-3b73qzuttd");
                    __builder.AddContent(32, Resource.View);
                    __builder.CloseElement();
                }

                // Every entry always renders its dialog markup. Only the "open" or "closed" class
                // decides whether it is visible.
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "audit-dialog " + dialogClass);
                __builder.AddAttribute(35, "b-3b73qzuttd");

                __builder.OpenElement(36, "div");
                __builder.AddAttribute(37, "class", "dialog-backdrop");
                __builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseDialog(audit)));
                __builder.AddAttribute(39, "b-3b73qzuttd");
                __builder.CloseElement();
                __builder.AddMarkupContent(40, "\r\n                    ");

                __builder.OpenElement(41, "div");
                __builder.AddAttribute(42, "class", "dialog-content");
                __builder.AddAttribute(43, "b-3b73qzuttd");

                __builder.OpenElement(44, "div");
                __builder.AddAttribute(45, "class", "dialog-header");
                __builder.AddAttribute(46, "b-3b73qzuttd");
                __builder.OpenElement(47, "div");
                __builder.AddAttribute(48, "class", "heading-6 font-semi-bold text-primary");
                __builder.AddAttribute(49, "b-3b73qzuttd");
                __builder.AddContent(50, Resource.Changes);
                __builder.CloseElement();
                __builder.AddMarkupContent(51, "\r\n                            ");
                __builder.OpenComponent<BrirobexIconButton>(52);
                __builder.AddComponentParameter(53, "Icon", "icon-x-close");
                __builder.AddComponentParameter(54, "Type", ButtonType.TertiaryText);
                __builder.AddComponentParameter(55, "Class", "close-button");
                __builder.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create(this, () => CloseDialog(audit)));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(57, "\r\n                        ");

                __builder.OpenElement(58, "div");
                __builder.AddAttribute(59, "class", "dialog-body");
                __builder.AddAttribute(60, "b-3b73qzuttd");

                __builder.OpenElement(61, "div");
                __builder.AddAttribute(62, "class", "d-flex mt-3");
                __builder.AddAttribute(63, "b-3b73qzuttd");
                // The profile label appears only when an editing user exists. The text beside it
                // still comes from AuditNonUserEditString, which in that case returns the user's
                // full name.
                if (audit.Dto.EditingUser != null)
                {
                    __builder.OpenComponent<BasicUserProfileLabel>(64);
                    __builder.AddComponentParameter(65, "User", audit.Dto.EditingUser.ToModel());
                    __builder.AddComponentParameter(66, "ProfileSize", BasicUserProfileLabel.UserProfileSize.Medium);
                    __builder.CloseComponent();
                }
                __builder.OpenElement(67, "div");
                __builder.AddAttribute(68, "class", "d-flex flex-column justify-center ml-3");
                __builder.AddAttribute(69, "b-3b73qzuttd");
                __builder.OpenElement(70, "p");
                __builder.AddAttribute(71, "class", "body-1 text-secondary");
                __builder.AddAttribute(72, "b-3b73qzuttd");
                __builder.AddContent(73, AuditNonUserEditString(audit));
                __builder.CloseElement();
                __builder.AddMarkupContent(74, "\r\n                                    ");
                __builder.OpenElement(75, "p");
                __builder.AddAttribute(76, "class", "body-2 text-secondary");
                __builder.AddAttribute(77, "b-3b73qzuttd");
                // Two-digit day, abbreviated month name, four-digit year, then 12-hour time with
                // an AM/PM designator. Month names and the designator follow the current culture.
                __builder.AddContent(78, occurredLocal.ToString("dd MMM yyyy h:mm tt"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(79, "\r\n                            ");

                __builder.OpenComponent<MudDivider>(80);
                __builder.AddComponentParameter(81, "Class", "mt-4");
                __builder.CloseComponent();

                // A change that has sub-changes is shown only through them. For example, a change
                // with two sub-changes renders two items and not itself; a change with none
                // renders itself.
                foreach (var change in audit.Changes)
                {
                    if (change.SubChanges.Count > 0)
                    {
                        foreach (var subChange in change.SubChanges)
                        {
                            __builder.OpenComponent<IncidentHistoryLogChangeItem>(82);
                            __builder.AddComponentParameter(83, "Change", subChange);
                            __builder.CloseComponent();
                        }
                        continue;
                    }

                    __builder.OpenComponent<IncidentHistoryLogChangeItem>(84);
                    __builder.AddComponentParameter(85, "Change", change);
                    __builder.CloseComponent();
                }

                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                // The timeline summary under each entry shows the user label when an editing user
                // is known. Otherwise it shows the plain Automated or System text.
                if (audit.Dto.EditingUser != null)
                {
                    __builder.OpenComponent<BasicUserProfileLabel>(86);
                    __builder.AddComponentParameter(87, "User", audit.Dto.EditingUser.ToModel());
                    __builder.AddComponentParameter(88, "ProfileSize", BasicUserProfileLabel.UserProfileSize.XxSmall);
                    __builder.AddComponentParameter(89, "ShowDetails", true);
                    __builder.AddComponentParameter(90, "Class", "mt-1");
                    __builder.AddComponentParameter(91, "FontColor", FontColor.TextSecondary);
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenElement(92, "p");
                    __builder.AddAttribute(93, "class", "caption-1 text-secondary");
                    __builder.AddAttribute(94, "b-3b73qzuttd");
                    __builder.AddContent(95, AuditNonUserEditString(audit));
                    __builder.CloseElement();
                }

                __builder.OpenElement(96, "div");
                __builder.AddAttribute(97, "class", "caption-1 text-secondary mt-1");
                __builder.AddAttribute(98, "b-3b73qzuttd");
                // A compact day/month/year form with a 24-hour clock, unlike the dialog's longer
                // format.
                __builder.AddContent(99, occurredLocal.ToString("dd/MM/yyyy HH:mm"));
                __builder.CloseElement();

                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        /// <summary>
        /// Interop starts only on the first render, when the div with _id exists in the page. Init
        /// runs before ListenForScrollToBottom is registered.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                _scrollWrapper = new DivScrollInteropWrapper(JsRuntime);
                await _scrollWrapper.Init();
                await _scrollWrapper.ListenForScrollToBottom(_id, LoadMoreAudits);
            }
        }

        /// <summary>
        /// Runs on every parameter update. Removing the handler before adding it keeps exactly one
        /// subscription when the same provider is passed again, so each event causes one refresh.
        /// The direct call then shows the provider's current audits without waiting for an event.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (DataProvider != null)
            {
                DataProvider.StateHasChanged -= DataProvider_OnStateHasChanged;
                DataProvider.StateHasChanged += DataProvider_OnStateHasChanged;

                DataProvider_OnStateHasChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The provider may raise this event outside the renderer's context, so StateHasChanged
        /// goes through InvokeAsync. It is also called directly from OnParametersSet with a null
        /// sender, which it ignores.
        /// </summary>
        private void DataProvider_OnStateHasChanged(object sender, EventArgs e)
        {
            Audits = DataProvider.Audits;
            _auditCount = Audits.Count;

            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Scroll-to-bottom callback. New audits arrive through the provider's StateHasChanged
        /// event, not through this method's result.
        /// </summary>
        private async Task LoadMoreAudits()
        {
            if (DataProvider != null)
            {
                await DataProvider.LoadMoreAudits();
            }
        }

        /// <summary>
        /// Flips IsDialogOpen rather than setting it, and ignores entries without changes.
        /// </summary>
        private void OpenDialog(IncidentAuditModel model)
        {
            if (!model.HasChanges)
            {
                return;
            }

            model.IsDialogOpen = !model.IsDialogOpen;
        }

        /// <summary>
        /// Also flips the flag, with no HasChanges check. It is wired to both the backdrop and the
        /// close button.
        /// </summary>
        private void CloseDialog(IncidentAuditModel model)
        {
            model.IsDialogOpen = !model.IsDialogOpen;
        }

        /// <summary>
        /// Chooses the actor text: the editing user's full name when a user is set; otherwise
        /// Automated for Approve edits and System for every other edit type.
        /// </summary>
        private string AuditNonUserEditString(IncidentAuditModel model)
        {
            if (model.Dto.EditingUser != null)
            {
                return model.Dto.EditingUser.FullName();
            }

            if (model.Dto.EditType == Portable.Dtos.Enums.EditType.Approve)
            {
                return Resource.Automated;
            }

            return Resource.System;
        }
    }
}
