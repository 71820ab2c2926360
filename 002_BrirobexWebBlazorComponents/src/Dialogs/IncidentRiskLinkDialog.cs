/*
 * A Blazor dialog, built in code rather than markup, lets the user pick risks to link to an
 * incident. Show opens it, copies the incident's current risks into the selection and loads the
 * property's risks for the logged-in user's active company. The search input reloads that list
 * after its debounce. Ticking or unticking a row edits _checkedRisks, which the Link button passes
 * to LinkCallback before hiding the dialog. _searching and _queueSearchText keep loads from
 * overlapping and run one follow-up load for text typed during a load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Enums.Tasks;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk.CompanyRisks;
using Checklist = Brirobex.WebBlazor.Components.Tasks.Checklist;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs {
    public class IncidentRiskLinkDialog : ComponentBase {
        /// <summary>
        /// SVG path markup passed to the search input as its start adornment icon.
        /// </summary>
        private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

        [Parameter] public PropertyTextDto Property { get; set; }
        [Parameter] public IncidentModel Incident { get; set; }
        [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
        /// <summary>
        /// Receives the whole selection: the incident's existing risks, plus rows ticked here
        /// (flagged IsNew), minus any rows unticked.
        /// </summary>
        [Parameter] public EventCallback<IReadOnlyList<IncidentRiskModel>> LinkCallback { get; set; }

        [Inject] private IUserService UserService { get; set; }
        [Inject] private IIncidentService IncidentService { get; set; }
        [Inject] private IRisksService RiskService { get; set; }
        [Inject] private IPropertyRiskService PropertyRiskService { get; set; }

        /// <summary>
        /// Rows shown by the checklist. Every load replaces this list, so tick state is rebuilt
        /// from _checkedRisks rather than kept here.
        /// </summary>
        private List<CheckboxModel> _risks = new();
        /// <summary>
        /// The selection that is sent out. It survives searches, so ticks on rows filtered out of
        /// view are kept.
        /// </summary>
        private List<IncidentRiskModel> _checkedRisks = new();
        private string _searchText;
        /// <summary>
        /// Text typed while a load was running. Null means nothing is waiting, and an empty string
        /// means a cleared box is waiting.
        /// </summary>
        private string _queueSearchText;
        /// <summary>
        /// Set while UpdateRisks is loading, so a second call parks its text instead of loading at
        /// the same time.
        /// </summary>
        private bool _searching;
        protected bool IsVisible;

        /// <summary>
        /// Wraps BaseDialog with two-way visibility. The dialog reports a close through
        /// InternalIsVisibleChanged, and Loading is always false.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            builder.OpenComponent<BaseDialog>(1);
            builder.AddComponentParameter(2, "IsVisible", IsVisible);
            builder.AddComponentParameter(3, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, InternalIsVisibleChanged));
            builder.AddComponentParameter(4, "Loading", false);
            builder.AddComponentParameter(5, "Body", (RenderFragment)BuildBody);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildBody(RenderTreeBuilder builder) {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "px-10 pb-8 link-risks-root");

            builder.OpenComponent<BrirobexText>(12);
            builder.AddComponentParameter(13, "Size", FontSize.Size25);
            builder.AddComponentParameter(14, "Color", (FontColor?)FontColor.Neutrals75);
            builder.AddComponentParameter(15, "Weight", FontWeight.SemiBold);
            builder.AddComponentParameter(16, "Class", "text-center");
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Resource.LinkRiskDialogTitle)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(20);
            builder.AddComponentParameter(21, "Size", FontSize.Size0);
            builder.AddComponentParameter(22, "Color", (FontColor?)FontColor.Neutrals70);
            builder.AddComponentParameter(23, "Class", "mt-4 mb-6 text-center");
            builder.AddComponentParameter(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Resource.LinkRiskDialogSubtitle)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexInput<string>>(30);
            builder.AddComponentParameter(31, "Placeholder", Resource.SearchRisks);
            builder.AddComponentParameter(32, "DebounceInterval", TextFieldConstants.RegularDebounceInterval);
            builder.AddComponentParameter(33, "Adornment", MudBlazor.Adornment.Start);
            builder.AddComponentParameter(34, "Icon", SearchIcon);
            builder.AddComponentParameter(35, "Clearable", true);
            builder.AddComponentParameter(36, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, SearchTextChanged));
            builder.AddComponentParameter(37, "Class", "mb-6");
            builder.AddComponentParameter(38, "value", _searchText);
            // _searchText follows every keystroke, but a load starts only when the debounce
            // elapses, so the load reads the latest text.
            builder.AddComponentParameter(39, "valueChanged", EventCallback.Factory.Create<string>(this, value => _searchText = value));
            builder.CloseComponent();

            builder.OpenComponent<OpBadge>(40);
            builder.AddComponentParameter(41, "Text", string.Format(Resource.LinkRiskDialogSelectedCount, _checkedRisks.Count));
            builder.AddComponentParameter(42, "Variant", BadgeVariant.Secondary);
            builder.AddComponentParameter(43, "Color", BadgeColor.Info);
            // The count badge shows only when something is selected and the search box is blank.
            // For example, with 3 rows checked and "fire" typed, it is hidden. Using visibility
            // rather than removing the badge keeps the layout from shifting.
            builder.AddComponentParameter(44, "style", _checkedRisks.Count > 0 && string.IsNullOrWhiteSpace(_searchText) ? "visibility: visible; margin-left: auto;" : "visibility: hidden;");
            builder.AddComponentParameter(45, "Class", "mb-4");
            builder.CloseComponent();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "link-risks-checklist");
            // With ShowActions false and rows not editable, the checklist only toggles ticks, and
            // each toggle reports through OnChecklistUpdated.
            builder.OpenComponent<Checklist>(52);
            builder.AddComponentParameter(53, "Checkboxes", _risks);
            builder.AddComponentParameter(54, "ShowActions", false);
            builder.AddComponentParameter(55, "OnChecklistItemChanged", EventCallback.Factory.Create<CheckboxModel>(this, OnChecklistUpdated));
            builder.AddComponentParameter(56, "ChecklistType", TaskChecklistType.Risk);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "d-flex gap-6 mt-12 justify-center");
            builder.OpenComponent<BrirobexButton>(62);
            builder.AddComponentParameter(63, "Type", ButtonType.Primary);
            builder.AddComponentParameter(64, "Size", ButtonSize.Lg);
            builder.AddComponentParameter(65, "ButtonStyle", "width: 300px; max-width: 100%");
            builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LinkAction));
            builder.AddComponentParameter(67, "ChildContent", (RenderFragment)(content => content.AddContent(68, Resource.Link)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// The debounce handler is synchronous, so the load is fired and forgotten. Overlapping
        /// calls are queued inside UpdateRisks.
        /// </summary>
        private void SearchTextChanged() =>
            UpdateRisks().FireForgetSafely();

        /// <summary>
        /// The dialog is made visible before loading, so it first renders the current _risks and
        /// refreshes when the load ends. If Property or Incident is null, nothing loads and the
        /// selection is not reset.
        /// </summary>
        public async Task Show() {
            IsVisible = true;
            await IsVisibleChanged.InvokeAsync(IsVisible);
            await InvokeAsync(StateHasChanged);

            if (Property is not null && Incident is not null) {
                // ToList gives a separate list, so ticking and unticking here leaves
                // Incident.IncidentRisks itself unchanged.
                _checkedRisks = Incident.IncidentRisks.ToList();
                await UpdateRisks();
            }
        }

        private async Task InternalIsVisibleChanged(bool state) {
            // Only a close clears the lists. _searchText is kept, so the next Show loads with the
            // old filter.
            if (!state) {
                _checkedRisks.Clear();
                _risks.Clear();
            }

            IsVisible = state;
            await IsVisibleChanged.InvokeAsync(IsVisible);
            await InvokeAsync(StateHasChanged);
        }

        private async Task UpdateRisks() {
            // A call made during a load only parks the current text and returns. The finally block
            // of the running call picks that text up.
            if (_searching) {
                _queueSearchText = _searchText ?? string.Empty;
                return;
            }

            // This snapshot is the text this load actually used. The finally block compares it
            // with text typed later.
            var searchText = _searchText;

            try {
                _searching = true;
                var user = await UserService.GetLoggedInUserAsync(false);

                // Returning here still runs the finally block, which resets _searching. The risk
                // list stays as it was.
                if (user.ActiveCompanyId is null)
                    return;

                // The search is limited to this dialog's Property and leaves out risk records.
                // Only the Items of the returned result become rows.
                var risksPaginated = await RiskService.GetPaginatedRiskSummary(user.ActiveCompanyId.Value, new RisksFilterDto {
                    PropertyIds = new List<long> { Property.Id },
                    SearchText = searchText,
                    ShouldIncludeRiskRecords = false
                });

                // Tick state is matched by RiskId. For example, if risk 7 is already in the
                // selection, row 7 comes back ticked after a new search.
                _risks = risksPaginated.Items.Select(risk => new CheckboxModel {
                    Id = risk.Id,
                    Name = risk.Title,
                    IsChecked = _checkedRisks.Any(x => x.RiskId == risk.Id),
                    IsEditable = false
                }).ToList();

                await InvokeAsync(StateHasChanged);
            }
            finally {
                // _searching is cleared before the follow-up starts, so the follow-up loads
                // instead of parking itself.
                _searching = false;
                var queuedSearchText = _queueSearchText;
                _queueSearchText = null;

                // A follow-up search runs only when text was parked and differs from the searched
                // text. A cleared box typed mid-search is parked as an empty string.
                if (queuedSearchText is not null && (searchText ?? string.Empty) != queuedSearchText) {
                    // For example, while a load for "fi" runs, the user types "fire" and "fire" is
                    // parked. When the load ends, "fi" != "fire", so another load runs for "fire".
                    // If the parked text had equalled "fi", no reload would run.
                    _searchText = queuedSearchText;
                    // InvokeAsync runs the follow-up on the component's dispatcher, as the load
                    // that was started from the debounce handler does.
                    InvokeAsync(SearchTextChanged).FireForgetSafely();
                }
            }
        }

        private async Task LinkAction() {
            // The parent receives the selection before the dialog hides. Unlike a close through
            // BaseDialog, this path clears neither list.
            if (LinkCallback.HasDelegate)
                await LinkCallback.InvokeAsync(_checkedRisks);

            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(IsVisible);
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// A tick adds an entry flagged IsNew. An untick removes every entry with that risk id,
        /// whether it came from the incident or was added here. So unticking and re-ticking an
        /// existing risk brings it back as a new entry.
        /// </summary>
        private void OnChecklistUpdated(CheckboxModel model) {
            if (model.IsChecked) {
                _checkedRisks.Add(new IncidentRiskModel {
                    IncidentId = Incident.Id,
                    RiskId = model.Id,
                    RiskTitle = model.Name,
                    IsNew = true
                });
            }
            else {
                _checkedRisks.RemoveAll(x => x.RiskId == model.Id);
            }

            // The re-render updates the count badge. It is not awaited because this handler is
            // synchronous.
            InvokeAsync(StateHasChanged);
        }
    }
}
