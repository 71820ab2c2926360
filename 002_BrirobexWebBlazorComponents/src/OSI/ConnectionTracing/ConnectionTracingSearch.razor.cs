/*
 * Provides a searchable, multi-select property picker that keeps its selection in sync with a
 * parent component. Typing calls GetPropertiesForIdSearch, which asks MonitoredPropertiesService
 * for up to eight matches for CompanyId and wraps each match in a result model. When the user
 * changes the selection, SelectedItemsChanged stores the models locally and sends the parent only
 * their IdDto list. The reverse direction is manual: after changing ExternallySelectedPropertyIds,
 * the parent must call ItemsUpdatedExternally, which rebuilds the models and fetches missing names
 * and addresses from PropertyService. _selectedSearchDtos is the one piece of state that both
 * directions write and the render reads.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing
{
    public class ConnectionTracingSearch : ComponentBase
    {
        #region Properties

        [Parameter]
        public long CompanyId { get; set; }

        [Parameter]
        public string IndustryIdName { get; set; }

        [Parameter]
        public List<MovementPropertyIdDto> ExternallySelectedPropertyIds { get; set; }

        [Parameter]
        public EventCallback<List<MovementPropertyIdDto>> ExternallySelectedPropertyIdsChanged { get; set; }

        [Inject]
        private IMonitoredPropertiesService MonitoredPropertiesService { get; set; }

        [Inject]
        private IPropertyService PropertyService { get; set; }
        
        /// <summary>
        /// Both update paths replace this list rather than editing it, and it is passed straight
        /// into the select as SelectedItems.
        /// </summary>
        private List<ConnectionTracePropertySearchResultModel> _selectedSearchDtos = new();

        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "connection-tracing-search-container");
            __builder.OpenComponent<BrirobexText>(2);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(4, Resource.PropertiesOfInterest)));
            __builder.CloseComponent();
            __builder.OpenComponent<BrirobexSelect<ConnectionTracePropertySearchResultModel>>(5);
            __builder.AddComponentParameter(6, "Searchable", true);
            __builder.AddComponentParameter(7, "Icon", "icon-search-sm");
            __builder.AddComponentParameter(8, "SelectedItems", _selectedSearchDtos);
            // The select reports changes through this callback, which replaces _selectedSearchDtos
            // and notifies the parent.
            __builder.AddComponentParameter(9, "SelectedItemsChanged", EventCallback.Factory.Create<List<ConnectionTracePropertySearchResultModel>>(this, SelectedItemsChanged));
            __builder.AddComponentParameter(10, "Placeholder", Resource.SearchByIdAddressName);
            // The select calls this delegate with the typed text to fetch the options it offers.
            __builder.AddComponentParameter(11, "GetServerData", new Func<string, Task<List<ConnectionTracePropertySearchResultModel>>>(GetPropertiesForIdSearch));
            __builder.AddComponentParameter(12, "MultiSelect", true);
            __builder.AddComponentParameter(13, "ChipStyle", "max-width: 200px;");
            __builder.AddComponentParameter(14, "Clearable", true);
            // Each option lists a name, an industry ID, an address and a Brirobex ID, and a line
            // is added only when its value is present.
            __builder.AddAttribute(15, "ChildContent", (RenderFragment<ConnectionTracePropertySearchResultModel>)(context => item =>
            {
                item.OpenElement(16, "div");
                item.AddAttribute(17, "class", "flex gap-2");

                // The name line is shown only for items that have a Brirobex ID.
                if (context.IdDto.BrirobexId.HasValue)
                {
                    item.OpenComponent<BrirobexText>(18);
                    item.AddComponentParameter(19, "Size", FontSize.Sm);
                    item.AddComponentParameter(20, "Weight", FontWeight.SemiBold);
                    item.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, context.Name)));
                    item.CloseComponent();
                }

                // The industry line needs both the label name and the ID value, so a blank in
                // either one hides the line.
                if (!string.IsNullOrWhiteSpace(context.IndustryIdName) && !string.IsNullOrWhiteSpace(context.IdDto.IndustryId))
                {
                    item.OpenComponent<BrirobexText>(23);
                    item.AddComponentParameter(24, "Size", FontSize.Xs);
                    item.AddAttribute(25, "ChildContent", (RenderFragment)(text =>
                    {
                        // With a Brirobex ID the industry ID gets its label prefix; without one it
                        // is the item's main line, so it is shown bare.
                        if (context.IdDto.BrirobexId.HasValue)
                        {
                            text.AddContent(26, $"{context.IndustryIdName}: {context.IdDto.IndustryId}");
                        }
                        else
                        {
                            text.AddContent(27, context.IdDto.IndustryId);
                        }
                    }));
                    item.CloseComponent();
                }

                // The address line appears only for a non-blank address, after the literal prefix
                // "Address: ".
                if (!string.IsNullOrWhiteSpace(context.Address))
                {
                    item.OpenComponent<BrirobexText>(28);
                    item.AddComponentParameter(29, "Size", FontSize.Xs);
                    item.AddAttribute(30, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(31, "Address: ");
                        text.AddContent(32, context.Address);
                    }));
                    item.CloseComponent();
                }

                // The Brirobex ID is shown as the last line with its own literal prefix, and only
                // when the ID has a value.
                if (context.IdDto.BrirobexId.HasValue)
                {
                    item.OpenComponent<BrirobexText>(33);
                    item.AddComponentParameter(34, "Size", FontSize.Xs);
                    item.AddAttribute(35, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(36, "Brirobex Id: ");
                        text.AddContent(37, context.IdDto.BrirobexId);
                    }));
                    item.CloseComponent();
                }

                item.CloseElement();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The parent callback is started but not awaited, so the re-render request can run before
        /// the parent finishes handling the new ID list.
        /// </summary>
        public void SelectedItemsChanged(List<ConnectionTracePropertySearchResultModel> value)
        {
            _selectedSearchDtos = value;
            // The parent receives only the IdDto of each selected model, not the display text.
            ExternallySelectedPropertyIdsChanged.InvokeAsync(value.Select(p => p.IdDto).ToList());
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// ExternallySelectedPropertyIds must be set before this call, because a null list makes
        /// Select throw. Each ID becomes a fresh model that carries the current IndustryIdName.
        /// </summary>
        public async Task ItemsUpdatedExternally()
        {
            _selectedSearchDtos = ExternallySelectedPropertyIds.Select(p => new ConnectionTracePropertySearchResultModel(p, IndustryIdName)).ToList();

            // Looks up text only for items that have a Brirobex ID and no name yet, one request
            // per item in order.
            foreach (var model in _selectedSearchDtos.Where(model => model != null && model.IdDto is { BrirobexId: not null } && string.IsNullOrWhiteSpace(model.Name)))
            {
                // Each lookup is awaited before the next one starts, so N unnamed items cost N
                // sequential requests.
                var propertyText = await PropertyService.GetPropertyTextById(model.IdDto.BrirobexId.Value);
                // A null lookup ends the whole method. Models already filled keep their text,
                // later ones stay unnamed, and the final StateHasChanged is skipped.
                if (propertyText == null)
                {
                    return;
                }

                model.Name = propertyText.Name;
                model.Address = propertyText.Address;
            }

            await InvokeAsync(StateHasChanged);
        }

        private async Task<List<ConnectionTracePropertySearchResultModel>> GetPropertiesForIdSearch(string searchText)
        {
            // Blank or whitespace text returns an empty list without calling the service.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return new List<ConnectionTracePropertySearchResultModel>();
            }

            // The service is asked for at most 8 results, and a null response becomes an empty
            // list. Each hit supplies the property details together with its industry ID value.
            return (await MonitoredPropertiesService.Search(CompanyId, searchText, 8))
                ?.Select(ptd => new ConnectionTracePropertySearchResultModel(ptd.PropertyDetails, IndustryIdName, ptd.IndustryIdValue))
                .ToList() ?? new List<ConnectionTracePropertySearchResultModel>();
        }

        #endregion
    }
}
