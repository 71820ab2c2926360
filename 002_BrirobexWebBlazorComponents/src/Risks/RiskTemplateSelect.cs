/*
 * Two-step picker that lets the user choose a risk template, first by property type and then by
 * template within that type. Templates are fetched from IPropertyRiskService once, after the first
 * render. Until the fetch completes, a skeleton stands in for the category select and the template
 * select stays disabled. Choosing a category rebuilds the flat template list and clears the
 * template choice. Choosing a template stores it and forwards it to the parent through
 * OnTemplateSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.Risk.RiskTemplates;

namespace Brirobex.WebBlazor.Components.Risks
{
    public class RiskTemplateSelect : ComponentBase
    {
        /// <summary>
        /// Null until the first-render fetch returns a non-null result. While it is null, the
        /// skeleton is rendered instead of the category select.
        /// </summary>
        private RiskTemplatesDto _templatesDto = null;

        private List<RiskTemplatesForPropertyTypeDto> _categories = new();

        /// <summary>
        /// Templates of the selected category, flattened across its groups and sorted by title. The
        /// list is empty when no category is selected.
        /// </summary>
        private List<RiskTemplateDto> _templates = new();

        private RiskTemplateDto _selectedRiskTemplateDto = null;

        private RiskTemplatesForPropertyTypeDto _selectedTemplatesForPropertyTypeDto = null;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex flex-column gap-3");
            if (_templatesDto is null)
            {
                __builder.OpenComponent<MudSkeleton>(2);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<BrirobexSelect<RiskTemplatesForPropertyTypeDto>>(3);
                __builder.AddComponentParameter(4, "Label", (string)(Resource.Template));
                __builder.AddComponentParameter(5, "AppendOptionalOnNotRequired", (bool)(true));
                __builder.AddComponentParameter(6, "SelectedItem", (object)(_selectedTemplatesForPropertyTypeDto));
                __builder.AddComponentParameter(7, "SelectedItemChanged", (object)(EventCallback.Factory.Create<RiskTemplatesForPropertyTypeDto>((object)this, (Action<RiskTemplatesForPropertyTypeDto>)(OnCategoryChanged))));
                __builder.AddComponentParameter(8, "Placeholder", (string)(Resource.SelectIndustry));
                __builder.AddComponentParameter(9, "Items", (object)(_categories));
                __builder.AddComponentParameter(10, "ToStringFunc", (Func<RiskTemplatesForPropertyTypeDto, string>)(dto => dto?.PropertyType.GetLocalizedDescription().ToString()));
                __builder.CloseComponent();
            }
            __builder.OpenComponent<BrirobexSelect<RiskTemplateDto>>(11);
            __builder.AddComponentParameter(12, "SelectedItem", (object)(_selectedRiskTemplateDto));
            __builder.AddComponentParameter(13, "SelectedItemChanged", (object)(EventCallback.Factory.Create<RiskTemplateDto>((object)this, (Func<RiskTemplateDto, Task>)(SelectedValueChanged))));
            __builder.AddComponentParameter(14, "ToStringFunc", (Func<RiskTemplateDto, string>)(dto => dto?.Title));
            __builder.AddComponentParameter(15, "Placeholder", (string)(Resource.SelectTemplate));
            __builder.AddComponentParameter(16, "Items", (object)(_templates));
            // Stays disabled until a category is chosen. That covers the loading phase, because no
            // category can be picked then.
            __builder.AddComponentParameter(17, "Disabled", (bool)(_selectedTemplatesForPropertyTypeDto is null));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        [Parameter]
        public EventCallback<RiskTemplateDto> OnTemplateSelected { get; set; }

        [Inject]
        private IPropertyRiskService RiskService { get; set; } = default!;

        private async Task SelectedValueChanged(RiskTemplateDto value)
        {
            _selectedRiskTemplateDto = value;
            // Only a selected template is forwarded. Changing the category below does not notify
            // the parent, so values already applied from an earlier template stay on the risk.
            await OnTemplateSelected.InvokeAsync(value);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                // The fetch runs after the first render rather than during initialization, so the
                // skeleton is shown first. If it returns null, the skeleton remains and
                // _categories stays empty.
                _templatesDto = await RiskService.GetRiskTemplates();
                if (_templatesDto is not null)
                {
                    _categories = _templatesDto.TemplatesForPropertyTypes.OrderByDirection(MudBlazor.SortDirection.Ascending,
                        type => type.PropertyType.GetLocalizedDescription()).ToList();
                }
                // Needed because OnAfterRenderAsync does not trigger a render by itself, so
                // without this the loaded categories would never appear.
                await InvokeAsync(StateHasChanged);
            }
        }

        private void OnCategoryChanged(RiskTemplatesForPropertyTypeDto riskTemplatesForPropertyTypeDto)
        {
            _selectedTemplatesForPropertyTypeDto = riskTemplatesForPropertyTypeDto;
            // Cleared because the previous template belongs to another category's list and would
            // not match the new items.
            _selectedRiskTemplateDto = null;
            if (riskTemplatesForPropertyTypeDto is null)
            {
                _templates = new List<RiskTemplateDto>();
            }
            else
            {
                // SelectMany merges the templates of every group in the category into one list.
                // The groups themselves are not shown, and the list is then sorted by title.
                _templates = riskTemplatesForPropertyTypeDto.RiskTemplateGroups.SelectMany(a => a.Templates).OrderByDirection(MudBlazor.SortDirection.Ascending, template => template.Title).ToList();
            }
        }
    }
}
