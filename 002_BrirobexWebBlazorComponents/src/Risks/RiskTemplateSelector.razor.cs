/*
 * Offers two dependent drop-downs: first an industry, which is a property-type group of risk
 * templates, then a template from that group. The chosen template is passed to the parent through
 * OnTemplateSelected. Templates are fetched once after the first render, so the industry list
 * stays empty until that call returns and triggers a re-render. The template list is disabled
 * until an industry is chosen, and it shows every template from all groups of that industry. Both
 * lists are sorted ascending by their displayed text.
 */
using MudBlazor;
using Brirobex.WebBlazor.Components.Services.Property;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.Risk.RiskTemplates;
using Brirobex.WebBlazor.Components.Resources;



namespace Brirobex.WebBlazor.Components.Risks;

public class RiskTemplateSelector : ComponentBase
{
    /// <summary>
    /// Null until the fetch in OnAfterRenderAsync completes; while null, the industry select
    /// renders no items.
    /// </summary>
    private RiskTemplatesDto? _templates = null;

    [Parameter]
    public EventCallback<RiskTemplateDto> OnTemplateSelected { get; set;}

    private RiskTemplateDto? _selectedRiskTemplateDto;
    private RiskTemplatesForPropertyTypeDto? _selectedTemplatesForPropertyTypeDto;
    /// <summary>
    /// The setter ignores an unchanged value. Otherwise it stores the new industry and clears the
    /// chosen template, so the second select never shows a template from another industry. This
    /// clearing does not raise OnTemplateSelected.
    /// </summary>
    private RiskTemplatesForPropertyTypeDto? SelectedTemplatesForPropertyTypeDto
    {
        get => _selectedTemplatesForPropertyTypeDto;
        set
        {
            if(_selectedTemplatesForPropertyTypeDto == value)
            {
                return;
            }

            _selectedTemplatesForPropertyTypeDto = value;
            _selectedRiskTemplateDto = null;
            // Not awaited because a property setter cannot await; it only schedules a re-render so
            // the template list refreshes.
            InvokeAsync(StateHasChanged);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<MudText>(1);
        builder.AddComponentParameter(2, "Typo", Typo.body1);
        builder.AddComponentParameter(3, "Class", "font-semi-bold");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(5, Resource.RiskTemplates)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(7);
        builder.AddComponentParameter(8, "Typo", Typo.body2);
        builder.AddComponentParameter(9, "Class", "font-book");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, Resource.RiskTemplatesExplanation)));
        builder.CloseComponent();

        // Industry selection
        builder.OpenComponent<MudSelect<RiskTemplatesForPropertyTypeDto>>(13);
        // Returns null for a null value so an empty selection shows no text rather than failing on
        // PropertyType.
        builder.AddComponentParameter(14, "ToStringFunc", new Func<RiskTemplatesForPropertyTypeDto, string>(dto => dto == null ? null! : dto.PropertyType.GetLocalizedDescription()));
        builder.AddComponentParameter(15, "Variant", Variant.Outlined);
        builder.AddComponentParameter(16, "Label", Resource.SelectAnIndustry);
        builder.AddComponentParameter(17, "AnchorOrigin", Origin.BottomCenter);
        builder.AddComponentParameter(18, "Value", SelectedTemplatesForPropertyTypeDto);
        builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<RiskTemplatesForPropertyTypeDto>(this, value => SelectedTemplatesForPropertyTypeDto = value));
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
        {
            if (_templates != null)
            {
                // Sorted by the localized description, so the order follows the display language
                // rather than the enum order.
                foreach (var templatesForPropertyType in _templates.TemplatesForPropertyTypes.OrderByDirection(SortDirection.Ascending, type => type.PropertyType.GetLocalizedDescription()))
                {
                    content.OpenComponent<MudSelectItem<RiskTemplatesForPropertyTypeDto>>(21);
                    content.AddComponentParameter(22, "Value", templatesForPropertyType);
                    content.AddAttribute(23, "ChildContent", (RenderFragment)(item => item.AddContent(24, templatesForPropertyType.PropertyType.GetLocalizedDescription())));
                    content.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();

        // Template selection
        builder.OpenComponent<MudSelect<RiskTemplateDto>>(26);
        // Null-conditional so an empty or just-cleared selection displays nothing.
        builder.AddComponentParameter(27, "ToStringFunc", new Func<RiskTemplateDto, string>(dto => dto?.Title!));
        builder.AddComponentParameter(28, "Value", _selectedRiskTemplateDto);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<RiskTemplateDto>(this, SelectedValueChanged));
        builder.AddComponentParameter(30, "Variant", Variant.Outlined);
        builder.AddComponentParameter(31, "Label", Resource.SelectARiskTemplate);
        builder.AddComponentParameter(32, "Disabled", SelectedTemplatesForPropertyTypeDto == null);
        builder.AddComponentParameter(33, "AnchorOrigin", Origin.BottomCenter);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(content =>
        {
            if (SelectedTemplatesForPropertyTypeDto != null)
            {
                // Flattens every group of the chosen industry into one list. Example: groups
                // holding B, A and C give the order A, B, C.
                foreach (var template in SelectedTemplatesForPropertyTypeDto.RiskTemplateGroups.SelectMany(a => a.Templates).OrderByDirection(SortDirection.Ascending, c => c.Title))
                {
                    content.OpenComponent<MudSelectItem<RiskTemplateDto>>(35);
                    content.AddComponentParameter(36, "Value", template);
                    content.AddAttribute(37, "ChildContent", (RenderFragment)(item => item.AddContent(38, template.Title)));
                    content.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Stores the value before raising the callback so the select keeps showing it. Invoking the
    /// callback is harmless when the parent has not subscribed.
    /// </summary>
    private async Task SelectedValueChanged(RiskTemplateDto value)
    {
        _selectedRiskTemplateDto = value;
        await OnTemplateSelected.InvokeAsync(value);
    }

    /// <summary>
    /// Loading here with firstRender limits the fetch to once per component instance, and it does
    /// not run during prerendering. StateHasChanged is required because state changed in
    /// OnAfterRenderAsync does not trigger a render by itself.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            _templates = await RiskService.GetRiskTemplates();
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Used only to load the templates after the first render.
    /// </summary>
    [Inject]
    private IPropertyRiskService RiskService { get; set; } = null!;
}
