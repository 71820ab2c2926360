/*
 * Loads and shows a monitoring company's movements for a Blazor page. RefreshData pulls the page
 * details, movement list and form template through the injected services, wraps each movement in a
 * MovementModel row and computes the page count. Setting SearchString re-runs FilterFunc over the
 * rows and recomputes the page count. Add and edit handlers only set the dialog fields, while
 * delete and the MovementAdded callback reload everything.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Attributes;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.Monitor;
using System.Collections;

namespace Brirobex.WebBlazor.Components.OSI;

public partial class MovementsPageContent
{
    private List<MovementModel> _movements = new();
    private GetMovementFormTemplateDto _form = new();

    private bool _isLoading = true;

    private int _selectedPage = 1;
    private int _numOfPages = 1;
    private int _pageSize = 20;
    private int _rowIndex;

    private string _searchString = "";
    private string _industryIdName = Resource.Address;

    [Parameter] public long? MonitoringCompanyId { get; set; }

    /// <summary>
    /// If sorted on "Date", sorting is done on a special sortValue to avoid a bug where the value is lost when toggling between pages.
    /// </summary>
    private long GetDateSortValue(MovementModel model)
    {
        var date = model?.Dto?.MovementDateUtc ?? DateTime.MinValue;
        // Because ?? binds looser than +, the sum is taken first, and a null model or Dto gives 0.
        // Adding Id separates equal timestamps: ticks T with Ids 5 and 7 give T+5 and T+7.
        return date.Ticks + model?.Dto?.Id ?? 0;
    }

    private string GetSource(MovementModel model) => (model?.Dto?.Source ?? new()).ToString();
    private string GetDestination(MovementModel model) => (model?.Dto?.Destination ?? new()).ToString();
    /// <summary>
    /// Returns only the first answer stored under the question tag, or "" when there is none.
    /// </summary>
    private string GetAnswer(MovementModel model, string question) => model?.Dto?.CustomerQuestionAnswers?.GetValueOrDefault(question)?.FirstOrDefault() ?? "";

    private List<GetFormTemplateQuestionDto> Questions => _form.Questions;
    /// <summary>
    /// Question Tag values serve as the column titles.
    /// </summary>
    private List<string> QuestionTitles => Questions.Select(q => q.Tag).ToList();

    private string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;
            UpdateNumPages();
        }
    }

    [Inject] private IErrorService ErrorService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IMonitorService MonitorService { get; set; } = null!;
    [Inject] private IMovementsService MovementsService { get; set; } = null!;

    protected override async Task OnParametersSetAsync() =>
        await RefreshData();

    private async Task RefreshData()
    {
        // Without a company id nothing loads and _isLoading stays true.
        if (MonitoringCompanyId == null) return;
        var osiDetails = await MonitorService.GetPageContent(MonitoringCompanyId.Value);

        // The Resource.Address label is replaced only when the company has a non-blank industry
        // id.
        if (!string.IsNullOrWhiteSpace(osiDetails.AppOsiDetailsDto.IndustryId))
        {
            _industryIdName = osiDetails.AppOsiDetailsDto.IndustryId;
        }

        var movements = await MovementsService.GetMovements(MonitoringCompanyId.Value);
        var osiTemplate = await MovementsService.GetFormTemplate(MonitoringCompanyId.Value);

        // A null template becomes an empty form, so Questions is read from an empty form rather
        // than a null one.
        _form = osiTemplate ?? new GetMovementFormTemplateDto();

        // The count uses the unfiltered list; an active search string is not reapplied until
        // SearchString is set again.
        _numOfPages = GetNumOfPages(movements);
        _movements = movements.Select(m => new MovementModel { Dto = m, Expanded = false }).ToList();
        _isLoading = false;
    }

    /// <summary>
    /// Being void-returning, it can serve as a plain callback. InvokeAsync runs StateHasChanged on
    /// the component's dispatcher, because this runs outside the lifecycle methods that re-render
    /// automatically.
    /// </summary>
    private async void MovementAdded()
    {
        await RefreshData();
        await InvokeAsync(StateHasChanged);
    }

    private void UpdateNumPages()
    {
        var filteredMovements = _movements.Where(FilterFunc).ToList();
        _numOfPages = GetNumOfPages(filteredMovements);
    }

    /// <summary>
    /// The float division rounds up partial pages: 41 rows at 20 per page gives ceil(2.05) = 3, and
    /// 0 rows gives 0.
    /// </summary>
    private int GetNumOfPages(ICollection dtos) =>
        (int)Math.Ceiling(dtos.Count / (float)_pageSize);

    private bool FilterFunc(MovementModel model)
    {
        // The time zone comes from the destination property, then the source property, else UTC.
        var timeZone = model.Dto.Destination?.Property?.TimeZone ?? model.Dto.Source?.Property?.TimeZone ?? "UTC";
        var dto = model.Dto;
        var lowerCaseSearchString = SearchString.ToLowerInvariant();

        // A blank search matches every row.
        if (string.IsNullOrWhiteSpace(lowerCaseSearchString)) return true;
        // The date is matched as text in the property's local time, in the "dd MMM yyyy HH:mm"
        // format.
        if (dto.MovementDateUtc.UtcToTimeZoneDateTimeString(timeZone, "dd MMM yyyy HH:mm").ToLowerInvariant().Contains(lowerCaseSearchString)) return true;
        if (dto.Source?.Property?.Name.ToLowerInvariant().Contains(lowerCaseSearchString) ?? false) return true;
        if (dto.Source?.IndustryId?.ToLowerInvariant().Contains(lowerCaseSearchString) ?? false) return true;
        if (dto.Destination?.Property?.Name.ToLowerInvariant().Contains(lowerCaseSearchString) ?? false) return true;
        if (dto.Destination?.IndustryId?.ToLowerInvariant().Contains(lowerCaseSearchString) ?? false) return true;

        // Null answer lists are skipped, and any single answer containing the text matches.
        return dto.CustomerQuestionAnswers.Values.Any(answers => answers != null && answers.Any(answer => answer.ToLowerInvariant().Contains(lowerCaseSearchString)));
    }

    private bool _addMovementDialogVisible;
    private ViewMovementDto? _addMovementDialogPrefillMovement;

    private void OnAddClicked()
    {
        // A null prefill makes the dialog start empty, whereas edit passes the row's DTO.
        _addMovementDialogPrefillMovement = null;
        _addMovementDialogVisible = true;
    }

    private void OnEditClicked(ViewMovementDto movementDto)
    {
        _addMovementDialogPrefillMovement = movementDto;
        _addMovementDialogVisible = true;
    }

    private async Task OnDeleteClicked(long movementId)
    {
        await MovementsService.DeleteMovement(movementId);
        await RefreshData();
    }

    private void OnExpandClicked(MovementModel model)
    {
        // Only the other rows are collapsed; the clicked row's own Expanded flag is left as it is.
        foreach (var movement in _movements.Where(movement => movement != model))
        {
            movement.Expanded = false;
        }
    }
    
    public class MovementModel
    {
        public ViewMovementDto Dto { get; set; }
        public bool Expanded { get; set; }
    }
}
