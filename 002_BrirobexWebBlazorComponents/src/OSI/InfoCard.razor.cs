/*
 * Renders a clickable summary card for one graph series: its name, a headline count for the
 * selected date range, and two percentage chips comparing that count with the preceding period of
 * equal length and with the same dates a year earlier. OnParametersSet recomputes every figure
 * from Series.DataSource whenever the parent passes parameters, and BuildRenderTree only reads the
 * cached results. CountType decides whether a range is totalled or reduced to its last point, and
 * all three ranges go through GetCount, so the figures are comparable. Until the series has
 * points, skeleton placeholders stand in for the numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.OSI;
public class InfoCard : ComponentBase
{
  [Parameter]
  public EventCallback<MouseEventArgs> OnClick { get; set; }
  [Parameter]
  public bool Selected { get; set; } = false;
  [Parameter]
  public Graph.Series Series { get; set; } = new Graph.Series();
  [Parameter]
  public string? Name { get; set; }
  [Parameter]
  public CountTypeEnum CountType { get; set; } = CountTypeEnum.Sum;
  [Parameter]
  public DateTime PeriodStateDate { get; set; }
  [Parameter]
  public DateTime PeriodEndDate { get; set; }
  [Parameter]
  public string? Class { get; set; }
  
  /// <summary>
  /// Filled by OnParametersSet together with the next three properties, so rendering never re-scans
  /// the data source.
  /// </summary>
  private uint CountForCurrentPeriod { get; set; }
  private int PercentIncreaseFromLastPeriod { get; set; }
  private int PercentIncreaseFromLastYear { get; set; }
  private int PeriodInDays { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenComponent<ButtonCard>(0);
    builder.AddComponentParameter(1, "Class", Class);
    // Forwards the parent's click handler to the ButtonCard, with this component as the callback's
    // receiver.
    builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
    builder.AddComponentParameter(3, "Selected", Selected);
    builder.AddComponentParameter(4, "style", "width: 250px;");
    // Sequence numbers are fixed literals so Blazor's diff can match each node across renders,
    // including across the if and else branches below.
    builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
    {
      content.OpenComponent<MudText>(6);
      content.AddComponentParameter(7, "Class", "my-2");
      content.AddComponentParameter(8, "Style", "line-height: 1;");
      content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Series.Name)));
      content.CloseComponent();

      // Numbers appear only once the series has points; a null or empty source shows three
      // skeletons of similar size, so the card keeps its layout while data loads.
      if (Series.DataSource != null && Series.DataSource.Any())
      {
        content.OpenComponent<MudText>(11);
        content.AddComponentParameter(12, "Typo", Typo.h4);
        content.AddComponentParameter(13, "class", "font-bold");
        content.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, CountForCurrentPeriod)));
        content.CloseComponent();

        content.OpenElement(16, "div");
        content.AddAttribute(17, "class", "d-flex flex-wrap");

        content.OpenComponent<PercentDirectionIndicatorChip>(18);
        content.AddComponentParameter(19, "Percent", PercentIncreaseFromLastPeriod);
        content.AddComponentParameter(20, "Tooltip", string.Format(Resource.PercentageGainOfThingComparedToPreviousDays, Series.Name, PeriodInDays));
        content.AddComponentParameter(21, "Description", Resource.FromDateSelected);
        content.AddComponentParameter(22, "Class", "my-1 mr-2");
        content.CloseComponent();

        content.OpenComponent<PercentDirectionIndicatorChip>(23);
        content.AddComponentParameter(24, "Percent", PercentIncreaseFromLastYear);
        content.AddComponentParameter(25, "Tooltip", string.Format(Resource.PercentageGainComparedToSameTimeLastYear, Series.Name));
        content.AddComponentParameter(26, "Description", Resource.FromLastYear);
        content.AddComponentParameter(27, "Class", "my-1");
        content.CloseComponent();

        content.CloseElement();
      }
      else
      {
        content.OpenComponent<MudSkeleton>(28);
        content.AddComponentParameter(29, "Width", "100px");
        content.AddComponentParameter(30, "Height", "50px");
        content.AddComponentParameter(31, "Class", "my-1");
        content.CloseComponent();

        content.OpenElement(32, "div");
        content.AddAttribute(33, "class", "d-flex flex-wrap");

        content.OpenComponent<MudSkeleton>(34);
        content.AddComponentParameter(35, "Width", "80px");
        content.AddComponentParameter(36, "Height", "50px");
        content.AddComponentParameter(37, "Class", "my-1 mr-2");
        content.CloseComponent();

        content.OpenComponent<MudSkeleton>(38);
        content.AddComponentParameter(39, "Width", "80px");
        content.AddComponentParameter(40, "Height", "50px");
        content.AddComponentParameter(41, "Class", "my-1");
        content.CloseComponent();

        content.CloseElement();
      }
    }));
    builder.CloseComponent();
  }

  /// <summary>
  /// The current-period count includes points dated exactly PeriodStateDate or PeriodEndDate, since
  /// both ends of the range are inclusive.
  /// </summary>
  protected override void OnParametersSet() {
    base.OnParametersSet();

    if (string.IsNullOrWhiteSpace(Name))
    {
      Name = Series.Name;
    }

    var data = Series.DataSource.Where(m => PeriodStateDate <= m.Date && m.Date <= PeriodEndDate);
    CountForCurrentPeriod = GetCount(data);

    // TimeSpan.Days truncates to whole days, so Jan 1 00:00 to Jan 8 12:00 gives 7. It must be set
    // before SetPercentIncreaseFromLastPeriod, which reads it; both comparison methods also read
    // CountForCurrentPeriod set just above.
    PeriodInDays = (PeriodEndDate - PeriodStateDate).Days;
    SetPercentIncreaseFromLastPeriod();
    SetPercentIncreaseFromLastYear();
  }

  /// <summary>
  /// Compares against the window of the same length ending at PeriodStateDate: for Jan 8 to Jan 15,
  /// PeriodInDays is 7 and the earlier window runs Jan 1 to Jan 8 inclusive. The extension from the
  /// common library turns the two counts into the stored integer percentage.
  /// </summary>
  private void SetPercentIncreaseFromLastPeriod()
  {
    var lastPeriodStartDate = PeriodStateDate.AddDays(-PeriodInDays);
    var data = Series.DataSource.Where(m => lastPeriodStartDate <= m.Date && m.Date <= PeriodStateDate);
    var countForLastPeriod = GetCount(data);
    
    PercentIncreaseFromLastPeriod = CountForCurrentPeriod.GetPercentIncreasedForCounts(countForLastPeriod);
  }

  /// <summary>
  /// Both ends move back one calendar year; DateTime.AddYears maps Feb 29 to Feb 28 in a non-leap
  /// year, so a range starting on a leap day still yields a valid window.
  /// </summary>
  private void SetPercentIncreaseFromLastYear()
  {
    var lastYearPeriodStartDate = PeriodStateDate.AddYears(-1);
    var lastYearPeriodEndDate = PeriodEndDate.AddYears(-1);
    var data = Series.DataSource.Where(m => lastYearPeriodStartDate <= m.Date && m.Date <= lastYearPeriodEndDate);
    var countForLastYearPeriod = GetCount(data);
    
    PercentIncreaseFromLastYear = CountForCurrentPeriod.GetPercentIncreasedForCounts(countForLastYearPeriod);
  }

  /// <summary>
  /// Sum adds every value in the range, cast to uint; LastValue takes the final point in the
  /// sequence's existing order, not the greatest date, and gives 0 for an empty range. Any other
  /// enum value throws.
  /// </summary>
  private uint GetCount(IEnumerable<DataPoint> data)
  {
    return CountType switch
    {
      CountTypeEnum.Sum => (uint)data.Sum(d => d.Value),
      CountTypeEnum.LastValue => data.LastOrDefault()?.Value ?? 0u,
      _ => throw new ArgumentOutOfRangeException()
    };
  }

  /// <summary>
  /// Latest shares LastValue's underlying value, so both select the same branch in GetCount.
  /// </summary>
  public enum CountTypeEnum
  {
    Sum,
    LastValue,
    Latest = LastValue
  }
}
