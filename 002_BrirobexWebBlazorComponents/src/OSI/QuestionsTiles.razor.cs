/*
 * Builds one recorded-movements graph plus one graph per question group from daily question counts
 * fetched through the dashboard service. RefreshDataFromServer stores the raw counts; UpdateData
 * pads them with zero points back to the start date, points the movement series at the totals,
 * rebuilds the per-group series and re-renders if visible. OnInitialized must run before
 * UpdateData, which writes into the first entry of the movement series list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.OSI.Dashboard;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Components.OSI;

public class QuestionsTiles : ComponentBase, IDashboardTiles
{
  private RecordedMovementsGraphData _questionCounts = new();
  
  public Graph.Series RecordedMovementsSeries = new() { Name = Resource.RecordedMovements, Color = "#0099CC" };
  
  private readonly List<Graph.Series> _movementSeriesList = new();
  /// <summary>
  /// Keyed by question group name; each UpdateData overwrites entries, so a repeated group name
  /// keeps only its last series list.
  /// </summary>
  private readonly Dictionary<string, List<Graph.Series>> _questionSeriesList = new();
  
  [Parameter]
  public bool Show { get; set; }

  [Inject]
  private IOsiDashboardService OsiDashboardService { get; set; } = null!;

  public bool Loaded { get; set; }
  
  private DateTime _startDate;
  private DateTime _endDate;

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    if (Show && Loaded)
    {
      builder.OpenComponent<GraphCard>(0);
      builder.AddComponentParameter(1, "Title", Resource.RecordedMovements);
      builder.AddComponentParameter(2, "SeriesList", _movementSeriesList);
      builder.AddComponentParameter(3, "IsStacked", false);
      builder.AddComponentParameter(4, "Minimum", _startDate);
      builder.AddComponentParameter(5, "Maximum", _endDate);
      builder.CloseComponent();

      // One GraphCard per group; the loop body reuses sequence numbers on each pass, which Blazor
      // accepts for repeated content.
      foreach (var (title, seriesList) in _questionSeriesList)
      {
        builder.OpenComponent<GraphCard>(6);
        builder.AddComponentParameter(7, "Title", title);
        builder.AddComponentParameter(8, "SeriesList", seriesList);
        builder.AddComponentParameter(9, "IsStacked", false);
        builder.AddComponentParameter(10, "Minimum", _startDate);
        builder.AddComponentParameter(11, "Maximum", _endDate);
        builder.CloseComponent();
      }
    }
  }
  
  protected override void OnInitialized() {
    base.OnInitialized();

    _movementSeriesList.Add(RecordedMovementsSeries);
  }

  public async Task RefreshDataFromServer() {
    var questionCounts = await OsiDashboardService.GetFormattedDailyQuestionsCount();
    _questionCounts = questionCounts;
  }

  public void UpdateData(DateTime startDate, DateTime endDate)
  {
    _startDate = startDate;
    _endDate = endDate;

    // Whole days from startDate to the first total point, or to endDate when there are none. Start
    // Mar 1 with first point Mar 4 gives 3, inserting zero points for Mar 1, 2 and 3 at indexes 0
    // to 2. A first point on or before startDate gives zero or less and inserts nothing, so a
    // repeat call with the same data finds the padding present.
    var dayCountForMissingDataRange = ((_questionCounts.Total.FirstOrDefault()?.Date ?? endDate) - startDate).Days;
    for (var i = 0; i < dayCountForMissingDataRange; i++)
    {
      var date = startDate.AddDays(i);
      _questionCounts.Total.Insert(i, new DataPoint(date, 0));

      foreach (var series in _questionCounts.Questions.SelectMany(g => g.Series))
      {
        // Every question series gets the same padding as the totals, keeping their indexes aligned
        // with the movement graph.
        series.Values.Insert(i, new DataPoint(date, 0));
      }
    }
    
    _movementSeriesList.First().DataSource = _questionCounts.Total;

    foreach (var group in _questionCounts.Questions)
    {
      // DataSource is the padded Values list itself, and the color index restarts at 0 for each
      // group.
      _questionSeriesList[group.Name] = group.Series.Select((ds, i) => new Graph.Series { Name = ds.Name, Color = GraphColors.GetColorFromSeriesIndex(i), DataSource = ds.Values }).ToList();
    }
    
    Loaded = true;
    
    if (Show)
    {
      StateHasChanged();
    }
  }
}
