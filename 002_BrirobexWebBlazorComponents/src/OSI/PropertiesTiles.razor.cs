/*
 * Builds the stacked properties graph for the dashboard from daily property-count snapshots.
 * OnInitialized registers four series in a fixed order, RefreshDataFromServer fetches the
 * snapshots through the injected service, and UpdateData turns them into data points for the
 * requested range and triggers a render. The series objects are created once and only their
 * DataSource is replaced, so the list handed to GraphCard keeps referring to the same instances.
 * Nothing renders until UpdateData has run and Show is true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.OSI.Dashboard;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Monitor;
using Brirobex.WebBlazor.Components.Utils;

namespace Brirobex.WebBlazor.Components.OSI;

public class PropertiesTiles : ComponentBase, IDashboardTiles
{
  private GraphCard? _graphCard;
  
  /// <summary>
  /// Replaced wholesale by RefreshDataFromServer; UpdateData reads it, so the fetch must complete
  /// before UpdateData for new counts to appear.
  /// </summary>
  private List<PropertyCountsForDateDto> _propertyCounts = new();
  
  private readonly List<Graph.Series> _propertySeriesList = new();
  
  public Graph.Series RecordingEnabledPropertiesSeries = new()
                                                     { Name = Resource.RecordingEnabledProperties, Color = "#2DA95F" };
  private Graph.Series _linkedSeries = new() { Name = Resource.Linked, Color = "#F56600" };
  private Graph.Series _invitedSeries = new() { Name = Resource.Invited, Color = "#0099CC" };
  private Graph.Series _uploadedSeries = new() { Name = Resource.Uploaded, Color = "#D8D9DA" };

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
      builder.AddComponentParameter(1, "Title", Resource.RecordingEnabledProperties);
      builder.AddComponentParameter(2, "SeriesList", _propertySeriesList);
      // LastValue makes each info card show the final snapshot in range rather than adding daily
      // snapshots together.
      builder.AddComponentParameter(3, "CountType", InfoCard.CountTypeEnum.LastValue);
      builder.AddComponentParameter(4, "IsStacked", true);
      builder.AddComponentParameter(5, "Minimum", _startDate);
      builder.AddComponentParameter(6, "Maximum", _endDate);
      // Reassigned on every render that includes the card, so it points at the current GraphCard
      // instance.
      builder.AddComponentReferenceCapture(7, value => _graphCard = (GraphCard)value);
      builder.CloseComponent();
    }
  }

  protected override void OnInitialized() {
    base.OnInitialized();

    _propertySeriesList.Add(RecordingEnabledPropertiesSeries);
    _propertySeriesList.Add(_linkedSeries);
    _propertySeriesList.Add(_invitedSeries);
    _propertySeriesList.Add(_uploadedSeries);
  }

  public async Task RefreshDataFromServer() {
    var propertyCounts = await OsiDashboardService.GetMonitoredPropertiesCountSnapshots();
    _propertyCounts = propertyCounts;
  }

  public void UpdateData(DateTime requestedStartDate, DateTime requestedEndDate)
  {
    _startDate = requestedStartDate;
    _endDate = requestedEndDate;
    
    // A null list becomes an empty one, so the padding and projections below run on an empty list
    // instead of throwing.
    if (_propertyCounts == null) {
      _propertyCounts = new();
    }
    
    // The list is passed without reassignment, so any zero-count days built by MakeZeroCountDto
    // land in _propertyCounts itself, where the projections below read them.
    DateDtoUtils<PropertyCountsForDateDto>.FillInMissingDaysBeforeData(_propertyCounts, MakeZeroCountDto, requestedStartDate, requestedEndDate);

    // All four series are projected from the same snapshots, so they share identical dates, which
    // the stacked graph needs to line up.
    RecordingEnabledPropertiesSeries.DataSource = _propertyCounts.Select(a => new DataPoint(a.Date, a.ApprovedPropertyCount)).ToList();
    _linkedSeries.DataSource = _propertyCounts.Select(a => new DataPoint(a.Date, a.OnlyLinkedPropertyCount)).ToList();
    _invitedSeries.DataSource = _propertyCounts.Select(a => new DataPoint(a.Date, a.OnlyInvitedPropertyCount)).ToList();
    _uploadedSeries.DataSource = _propertyCounts.Select(a => new DataPoint(a.Date, a.OnlyUploadedPropertyCount)).ToList();

    Loaded = true;

    // While hidden, no render is requested, but the data is stored and Loaded is set, so the graph
    // shows current data once Show turns true.
    if (Show)
    {
      StateHasChanged();
    }
  }
  
  /// <summary>
  /// Supplies a placeholder snapshot for a day with no data, with the counts it sets at zero.
  /// </summary>
  private PropertyCountsForDateDto MakeZeroCountDto(DateTime date) => new ()
                                                                             {
                                                                               Date = date,
                                                                               OnlyUploadedPropertyCount = 0,
                                                                               OnlyInvitedPropertyCount = 0,
                                                                               ApprovedPropertyCount = 0
                                                                             };
}
