/*
 * Renders, through a hand-written render tree, a settings panel for a connection trace and runs
 * that trace when Run is clicked. Its inputs are the properties chosen in a child
 * ConnectionTracingSearch, the connection types, a date range and a maximum movement duration. All
 * request state sits in RequestParameters, and the ExternallySelectedPropertyIds parameter reads
 * and writes that object's list directly, so the parent, the child search and the request share
 * one list. After the first render the type choices are replaced with the ones the company uses. A
 * run validates the dates, fetches the trace and the monitored properties at the same time, builds
 * a model and passes it to OnTraceComplete, with loading signalled before and after.
 */
using System.ComponentModel.DataAnnotations;
using Darnton.Blazor.DeviceInterop.Geolocation;
using Darnton.Blazor.DeviceInterop.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Inputs.Select;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using Portable.Dtos.MonitoredProperties;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing;

public class ConnectionTracingSelector : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IMovementsService MovementsService { get; set; }

    [Inject]
    private IMovementPropertyLocationCacheService MovementPropertyLocationCacheService { get; set; }

    [Inject]
    private IMonitoredPropertiesService MonitoredPropertiesService { get; set; }

    [Inject]
    private IPropertyService PropertyService { get; set; }

    [Inject]
    private IOsiConnectionTracingService OsiConnectionTracingService { get; set; }

    [Parameter]
    public string IndustryIdName { get; set; }

    [Parameter]
    public EventCallback<ConnectionTraceModel> OnTraceComplete { get; set; }

    [Parameter]
    public EventCallback<bool> OnTraceLoadingChange { get; set; }

    /// <summary>
    /// There is no backing field: get and set go straight to RequestParameters.MovementPropertyIds.
    /// A parent that binds null therefore replaces the request list with null, and Run is then
    /// disabled by the null check in the render tree.
    /// </summary>
    [Parameter]
    public List<MovementPropertyIdDto> ExternallySelectedPropertyIds
    {
        get => RequestParameters.MovementPropertyIds;
        set => RequestParameters.MovementPropertyIds = value;
    }

    [Parameter]
    public EventCallback<List<MovementPropertyIdDto>> ExternallySelectedPropertyIdsChanged { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    /// <summary>
    /// True when the selected type list is null or empty. In that state the Run button stays
    /// disabled.
    /// </summary>
    private bool ShowTypeError => SelectedConnectionTypes?.Any() != true;

    private bool ShowStepDirectionError => RequestParameters.IncludeBackSteps == false && RequestParameters.IncludeForwardSteps == false;

    /// <summary>
    /// A property only counts if it has a BrirobexId or a non-blank IndustryId. Entries with
    /// neither cannot start a trace, so a list made only of those keeps Run disabled.
    /// </summary>
    private bool AnySelectedPropertiesHaveIds => RequestParameters.MovementPropertyIds.Any(m => m.BrirobexId.HasValue || !string.IsNullOrWhiteSpace(m.IndustryId));

    private ConnectionTracingSearch _connectionTracingSearch;

    private bool _loading;

    #region Request Models

    /// <summary>
    /// This duration is sent as MaxDuration and defaults to seven days. It changes only through the
    /// picker's callback, because the picker is not given this value to display.
    /// </summary>
    private TimeSpan _selectedMaxMovementDuration = TimeSpan.FromDays(7);
    /// <summary>
    /// The defaults are the month up to today (both ends at local midnight), forward steps only,
    /// and both initial connection types selected.
    /// </summary>
    private ConnectionTraceRequestModel RequestParameters { get; set; } = new()
    {
        DateRange = new DateRange(DateTime.Today.AddMonths(-1), DateTime.Today),
        MovementPropertyIds = new List<MovementPropertyIdDto>(),
        IncludeForwardSteps = true,
        IncludeBackSteps = false,
        MovementTypes = new List<OsiConnectionType> { OsiConnectionType.Movements, OsiConnectionType.BrirobexCustomer },
    };

    /// <summary>
    /// This list starts with the same two types as the default selection. That is why the count
    /// comparison after the first render treats the default selection as "all selected" (2 of 2).
    /// </summary>
    private List<OsiConnectionType> _allConnectionTypes = new() { OsiConnectionType.Movements, OsiConnectionType.BrirobexCustomer };
    private List<OsiConnectionType> SelectedConnectionTypes
    {
        get => RequestParameters.MovementTypes;
        // The setter stores a copy made with ToList, so the request never holds the same list
        // instance that the select component passes in.
        set => RequestParameters.MovementTypes = value.ToList();
    }

    private class ConnectionTraceRequestModel
    {
        public long CompanyId { get; set; }
        public List<MovementPropertyIdDto> MovementPropertyIds { get; set; }
        public DateRange DateRange { get; set; }
        public List<OsiConnectionType> MovementTypes { get; set; }
        public bool IncludeBackSteps { get; set; }
        public bool IncludeForwardSteps { get; set; }
        public int MaxSteps { get; set; }

        /// <summary>
        /// Each end of the range is checked separately, so both errors can show at once; the result
        /// is false if either end is missing. DateRange itself must not be null.
        /// </summary>
        public bool ValidateAndShowErrors(ISnackbar snackbar)
        {
            bool result = true;
            if (!DateRange.Start.HasValue)
            {
                result = false;
                snackbar.Add(Resource.StartDateRequired, Severity.Error);
            }
            
            if (!DateRange.End.HasValue)
            {
                result = false;
                snackbar.Add(Resource.EndDateRequired, Severity.Error);
            }

            return result;
        }
    }

    #endregion

    /// <summary>
    /// Sequence numbers are fixed constants, as the diffing requires. They must stay unique and in
    /// order if elements are added.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "d-flex flex-column gap-4 pa-5");
        builder.AddAttribute(3, "style", "background-color: var(--web-gray-50); border-radius: 12px; max-width: 1600px;");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex flex-column flex-sm-row gap-4 flex-wrap");

        builder.OpenComponent<ConnectionTracingSearch>(6);
        builder.AddComponentParameter(7, "ExternallySelectedPropertyIds", ExternallySelectedPropertyIds);
        builder.AddComponentParameter(8, "ExternallySelectedPropertyIdsChanged", EventCallback.Factory.Create<List<MovementPropertyIdDto>>(this, ExternallySelectedPropertyIdsChanged));
        builder.AddComponentParameter(9, "CompanyId", CompanyId);
        builder.AddComponentParameter(10, "IndustryIdName", IndustryIdName);
        // The reference is captured only once the child has rendered. ItemsUpdatedExternally
        // depends on this field.
        builder.AddComponentReferenceCapture(11, value => _connectionTracingSearch = (ConnectionTracingSearch)value);
        builder.CloseComponent();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "connection-type-container");

        builder.OpenComponent<BrirobexText>(14);
        builder.AddComponentParameter(15, "Size", FontSize.Medium);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, Resource.MovementType)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexSelect<OsiConnectionType>>(18);
        builder.AddComponentParameter(19, "Placeholder", Resource.SelectType);
        builder.AddComponentParameter(20, "MultiSelect", true);
        builder.AddComponentParameter(21, "ToStringFunc", new Func<OsiConnectionType, string>(oct => oct.GetLocalizedDescription()));
        builder.AddComponentParameter(22, "Items", _allConnectionTypes);
        builder.AddComponentParameter(23, "SelectedItems", SelectedConnectionTypes);
        // Goes through the SelectedConnectionTypes setter, so the new selection is copied into the
        // request.
        builder.AddComponentParameter(24, "SelectedItemsChanged", EventCallback.Factory.Create<List<OsiConnectionType>>(this, value => SelectedConnectionTypes = value));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<DateRangePicker>(25);
        builder.AddComponentParameter(26, "Style", "min-width: fit-content;");
        builder.AddComponentParameter(27, "Label", Resource.DateRange);
        builder.AddComponentParameter(28, "DateRange", RequestParameters.DateRange);
        builder.AddComponentParameter(29, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => RequestParameters.DateRange = value));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "d-flex flex-column flex-sm-row gap-4");

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "d-flex flex-column gap-2");

        builder.OpenComponent<BrirobexText>(34);
        builder.AddComponentParameter(35, "Size", FontSize.Medium);
        builder.AddComponentParameter(36, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(37, "Color", (FontColor?)FontColor.Gray);
        builder.AddAttribute(38, "ChildContent", (RenderFragment)(content => content.AddContent(39, Resource.DurationOfMovement)));
        builder.CloseComponent();

        builder.OpenComponent<TimeSpanPicker>(40);
        builder.AddComponentParameter(41, "SelectedTimeSpanChanged", EventCallback.Factory.Create<TimeSpan>(this, SelectedMaxMovementDurationChanged));
        builder.AddComponentParameter(42, "MinNumber", 1);
        // The duration only applies to movement-like types. For example, if only BrirobexCustomer
        // is selected, neither Movements nor Transfers is present and the picker is disabled.
        builder.AddComponentParameter(43, "Disabled", !RequestParameters.MovementTypes.Any(mt => mt == OsiConnectionType.Movements || mt == OsiConnectionType.Transfers));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "d-flex align-end");
        builder.AddAttribute(46, "style", "min-width: 150px;");

        builder.OpenComponent<BrirobexButton>(47);
        builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RunTrace));
        builder.AddComponentParameter(49, "Type", ButtonType.Primary);
        builder.AddComponentParameter(50, "Size", ButtonSize.Xl);
        // The checks run left to right and short-circuit. The null check must come before
        // AnySelectedPropertiesHaveIds, which would otherwise call Any on a null list.
        builder.AddComponentParameter(51, "Disabled", ShowTypeError || RequestParameters.MovementPropertyIds == null || !AnySelectedPropertiesHaveIds);
        builder.AddComponentParameter(52, "Loading", _loading);
        builder.AddAttribute(53, "ChildContent", (RenderFragment)(content => content.AddContent(54, Resource.Run)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The company's types are loaded only after the first render. If the service returns null, the
    /// two default types stay in place.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (firstRender)
        {
            var connectionTypes = await MovementsService.GetMovementTypesUsedByCompany(CompanyId);
            if (connectionTypes is not null)
            {
                // Sorted by localized description so the dropdown lists the types alphabetically
                // in the user's language.
                connectionTypes = connectionTypes.OrderBy(t => t.GetLocalizedDescription()).ToList();
                // The count is taken before the list is replaced. If the user kept both defaults
                // (2 == 2), every fetched type becomes selected. If the user deselected one (1 !=
                // 2), their selection is kept as it is.
                bool wasAllSelected = RequestParameters.MovementTypes.Count == _allConnectionTypes.Count;
                _allConnectionTypes = connectionTypes;
                
                if (wasAllSelected)
                {
                    RequestParameters.MovementTypes = _allConnectionTypes.ToList();
                }

                // OnAfterRenderAsync does not trigger a re-render by itself, so this call is
                // needed for the new items to appear.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    public async Task ItemsUpdatedExternally()
    {
        // Forwards the notice to the child search. This only works after the first render has set
        // the captured reference.
        await _connectionTracingSearch.ItemsUpdatedExternally();
    }

    /// <summary>
    /// The loading flag is set and rendered before any awaited work, so the button shows its
    /// loading state for the whole run. The finally block clears it after success, after a
    /// validation failure and after an exception.
    /// </summary>
    private async Task RunTrace()
    {
        try
        {
            _loading = true;
            await OnTraceLoadingChange.InvokeAsync(true);
            await InvokeAsync(StateHasChanged);

            RequestParameters.CompanyId = CompanyId;
            // The current property list is pushed to the parent before validation runs, so the
            // parent's binding is updated even when the run stops on a date error.
            await ExternallySelectedPropertyIdsChanged.InvokeAsync(RequestParameters.MovementPropertyIds);

            // Stops the run when either date is missing; the snackbar shows why.
            if (RequestParameters.ValidateAndShowErrors(Snackbar))
            {
                // Also start request for contacts.
                var contactsTask = MonitoredPropertiesService.GetMonitoredOrSuggestedProperties(CompanyId, false);

                // The contacts request is already in flight, so it overlaps with the trace call.
                // Its result is awaited but not used here.
                var response = await OsiConnectionTracingService.RunTrace(new ConnectionTraceRequestDto
                {
                    CompanyId = RequestParameters.CompanyId,
                    PropertiesOfInterest = RequestParameters.MovementPropertyIds,
                    MinTimeUtc = RequestParameters.DateRange.Start!.Value.ToUniversalTime(),
                    MaxTimeUtc = RequestParameters.DateRange.End!.Value.ToUniversalTime(),
                    MovementTypes = RequestParameters.MovementTypes,
                    MaxDuration = _selectedMaxMovementDuration,
                });
                await contactsTask;

                // When the response has no content, the model is null and OnTraceComplete is still
                // invoked, with null.
                var connectionTraceDto = response.Content;
                var model = connectionTraceDto?.ToModel(RequestParameters.MovementPropertyIds, SelectedConnectionTypes);
                // The location cache is refreshed before the parent is notified, so a handler of
                // OnTraceComplete can read updated locations.
                await MovementPropertyLocationCacheService.Update(CompanyId);
                await OnTraceComplete.InvokeAsync(model);
            }
        }
        finally
        {
            _loading = false;
            await OnTraceLoadingChange.InvokeAsync(false);
            await InvokeAsync(StateHasChanged);
        }
    }

    private void SelectedMaxMovementDurationChanged(TimeSpan obj)
    {
        // Only stores the value; the next RunTrace sends it as MaxDuration.
        _selectedMaxMovementDuration = obj;
    }
}
