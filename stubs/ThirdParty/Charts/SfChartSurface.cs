// Stands in for the NuGet package Syncfusion.Blazor (not served here): the drawing of a chart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Charts;

/// <summary>
/// Draws what the children of an SfChart registered, plainly: the legend as a row of names, the
/// series as SVG lines and stacked areas over a y axis from zero, and the tooltip of the point
/// under the mouse. Calls ChartEvents.Loaded after the first drawing.
/// </summary>
internal sealed class SfChartSurface : ComponentBase
{
    private const double ViewWidth = 600;
    private const double ViewHeight = 260;
    private const double PlotLeft = 44;
    private const double PlotRight = 590;
    private const double PlotTop = 10;
    private const double PlotBottom = 236;
    private const int XLabelCount = 5;

    private bool _loadedRaised;
    private int _hoveredSeries = -1;
    private int _hoveredPoint = -1;

    [Parameter]
    public SfChart Chart { get; set; }

    internal void Redraw()
    {
        StateHasChanged();
    }

    protected override void OnInitialized()
    {
        Chart.SetSurface(this);
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (!_loadedRaised && Chart.Events != null)
        {
            _loadedRaised = true;
            Chart.Events.Loaded?.Invoke(new LoadedEventArgs());
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var series = Chart.Series.Where(s => s.DataSource != null).ToList();
        var points = series.Select(ReadPoints).ToList();

        // Each stacked area starts where the stacked series before it ended, at the same x.
        var bottoms = new List<double[]>();
        var tops = new List<double[]>();
        var stackTotals = new Dictionary<double, double>();
        for (var i = 0; i < series.Count; i++)
        {
            var stacked = series[i].Type == ChartSeriesType.StackingArea;
            bottoms.Add(new double[points[i].Count]);
            tops.Add(new double[points[i].Count]);
            for (var j = 0; j < points[i].Count; j++)
            {
                var start = stacked ? stackTotals.GetValueOrDefault(points[i][j].XValue) : 0;
                bottoms[i][j] = start;
                tops[i][j] = start + points[i][j].YValue;
                if (stacked)
                {
                    stackTotals[points[i][j].XValue] = tops[i][j];
                }
            }
        }

        var axis = Chart.PrimaryXAxis;
        var allX = points.SelectMany(p => p.Select(q => q.XValue)).ToList();
        var xMin = ToNumber(axis?.Minimum) is var min && !double.IsNaN(min) ? min : (allX.Count > 0 ? allX.Min() : 0);
        var xMax = ToNumber(axis?.Maximum) is var max && !double.IsNaN(max) ? max : (allX.Count > 0 ? allX.Max() : 1);
        if (xMax <= xMin)
        {
            xMax = xMin + 1;
        }

        var allY = tops.SelectMany(t => t).Concat(bottoms.SelectMany(b => b)).ToList();
        var yMin = Math.Min(0, allY.Count > 0 ? allY.Min() : 0);
        var yMax = NiceCeiling(allY.Count > 0 ? allY.Max() : 0);
        if (yMax <= yMin)
        {
            yMax = yMin + 1;
        }

        var datesOnX = (axis?.Minimum ?? points.SelectMany(p => p).Select(q => q.X).FirstOrDefault()) is DateTime;
        double Px(double x) => PlotLeft + (x - xMin) / (xMax - xMin) * (PlotRight - PlotLeft);
        double Py(double y) => PlotBottom - (y - yMin) / (yMax - yMin) * (PlotBottom - PlotTop);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "display: flex; flex-direction: column; width: 100%; height: 100%;");

        if (Chart.LegendSettings?.Visible == true)
        {
            var legendOrder = Chart.LegendSettings.Reverse ? series.AsEnumerable().Reverse() : series;
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "style", "display: flex; flex-wrap: wrap; justify-content: center; gap: 12px; font-size: 12px;");
            foreach (var s in legendOrder)
            {
                builder.OpenElement(4, "span");
                builder.AddAttribute(5, "style", "display: inline-flex; align-items: center; gap: 4px;");
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "style", $"display: inline-block; width: 10px; height: 10px; border-radius: 50%; background: {s.Fill};");
                builder.CloseElement();
                builder.AddContent(8, s.Name);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "style", "position: relative; flex: 1 1 auto; min-height: 0;");
        builder.OpenElement(11, "svg");
        builder.AddAttribute(12, "viewBox", $"0 0 {ViewWidth} {ViewHeight}");
        builder.AddAttribute(13, "style", "width: 100%; height: 100%; font-size: 11px;");

        // Axes, with three y labels and evenly spaced x labels.
        AddLine(builder, 14, PlotLeft, PlotBottom, PlotRight, PlotBottom, "#999");
        AddLine(builder, 15, PlotLeft, PlotTop, PlotLeft, PlotBottom, "#999");
        // Only three y labels are drawn (bottom, middle and top of the range), with no grid lines.
        // Syncfusion's chart labels the y axis at each step of an interval it works out.
        foreach (var y in new[] { yMin, (yMin + yMax) / 2, yMax })
        {
            AddText(builder, 16, PlotLeft - 4, Py(y) + 4, "end", y.ToString("0.##", CultureInfo.CurrentCulture));
        }

        // The x axis always gets five evenly spaced labels, whatever IntervalType and the data
        // are. Syncfusion chooses the label interval from the axis range.
        for (var k = 0; k < XLabelCount; k++)
        {
            var x = xMin + (xMax - xMin) * k / (XLabelCount - 1);
            AddText(builder, 17, Px(x), PlotBottom + 16, "middle", FormatX(datesOnX ? new DateTime((long)x) : x));
        }

        for (var i = 0; i < series.Count; i++)
        {
            var s = series[i];
            var count = points[i].Count;
            var topLine = string.Join(" ", Enumerable.Range(0, count).Select(j => P(Px(points[i][j].XValue)) + "," + P(Py(tops[i][j]))));
            if (s.Type == ChartSeriesType.StackingArea)
            {
                var bottomLine = string.Join(" ", Enumerable.Range(0, count).Reverse().Select(j => P(Px(points[i][j].XValue)) + "," + P(Py(bottoms[i][j]))));
                builder.OpenElement(18, "polygon");
                builder.AddAttribute(19, "points", topLine + " " + bottomLine);
                builder.AddAttribute(20, "fill", s.Fill);
                builder.AddAttribute(21, "fill-opacity", P(s.Opacity));
                builder.AddAttribute(22, "stroke", "none");
                builder.CloseElement();
            }

            var stroke = s.Type == ChartSeriesType.StackingArea ? s.Border?.Color : s.Fill;
            var strokeWidth = s.Type == ChartSeriesType.StackingArea ? s.Border?.Width ?? 0 : s.Width;
            if (stroke != null && strokeWidth > 0)
            {
                builder.OpenElement(23, "polyline");
                builder.AddAttribute(24, "points", topLine);
                builder.AddAttribute(25, "fill", "none");
                builder.AddAttribute(26, "stroke", stroke);
                builder.AddAttribute(27, "stroke-width", P(strokeWidth));
                builder.AddAttribute(28, "stroke-opacity", P(s.Type == ChartSeriesType.StackingArea ? 1 : s.Opacity));
                builder.CloseElement();
            }

            if (s.Marker?.Visible == true)
            {
                for (var j = 0; j < count; j++)
                {
                    builder.OpenElement(29, "ellipse");
                    builder.AddAttribute(30, "cx", P(Px(points[i][j].XValue)));
                    builder.AddAttribute(31, "cy", P(Py(tops[i][j])));
                    builder.AddAttribute(32, "rx", P(s.Marker.Width / 2));
                    builder.AddAttribute(33, "ry", P(s.Marker.Height / 2));
                    builder.AddAttribute(34, "fill", s.Marker.IsFilled ? s.Fill : "white");
                    builder.AddAttribute(35, "stroke", s.Fill);
                    builder.CloseElement();
                }
            }
        }

        if (Chart.TooltipSettings?.Enable == true)
        {
            // Invisible circles over the points catch the mouse for the tooltip.
            for (var i = 0; i < series.Count; i++)
            {
                for (var j = 0; j < points[i].Count; j++)
                {
                    var (seriesIndex, pointIndex) = (i, j);
                    builder.OpenElement(36, "circle");
                    builder.AddAttribute(37, "cx", P(Px(points[i][j].XValue)));
                    builder.AddAttribute(38, "cy", P(Py(tops[i][j])));
                    builder.AddAttribute(39, "r", "8");
                    builder.AddAttribute(40, "fill", "transparent");
                    builder.AddAttribute(41, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => Hover(seriesIndex, pointIndex)));
                    builder.AddAttribute(42, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, () => Hover(-1, -1)));
                    builder.CloseElement();
                }
            }
        }

        builder.CloseElement();

        if (Chart.TooltipSettings?.Enable == true && _hoveredSeries >= 0 && _hoveredSeries < series.Count && _hoveredPoint < points[_hoveredSeries].Count)
        {
            var hovered = points[_hoveredSeries][_hoveredPoint];
            var infos = Chart.TooltipSettings.Shared
                ? points.Select(p => new ChartTooltipInfo { X = hovered.X, Y = p.FirstOrDefault(q => Equals(q.X, hovered.X)).Y }).ToList()
                : new List<ChartTooltipInfo> { new ChartTooltipInfo { X = hovered.X, Y = hovered.Y } };
            var left = Px(hovered.XValue) / ViewWidth * 100;
            var top = Py(tops[_hoveredSeries][_hoveredPoint]) / ViewHeight * 100;

            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "style", $"position: absolute; left: {P(left)}%; top: {P(top)}%; transform: translate(-50%, -110%); pointer-events: none; z-index: 1; background: white; border: 1px solid #ccc; border-radius: 4px; padding: 4px 8px; font-size: 12px;");
            if (Chart.TooltipSettings.Template != null)
            {
                builder.AddContent(45, Chart.TooltipSettings.Template(Chart.TooltipSettings.Shared ? infos : infos[0]));
            }
            else
            {
                var names = Chart.TooltipSettings.Shared ? series.Select(s => s.Name).ToList() : new List<string> { series[_hoveredSeries].Name };
                for (var k = 0; k < infos.Count; k++)
                {
                    builder.OpenElement(46, "div");
                    builder.AddContent(47, $"{names[k]}: {FormatX(infos[k].X)}: {infos[k].Y}");
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void Hover(int seriesIndex, int pointIndex)
    {
        _hoveredSeries = seriesIndex;
        _hoveredPoint = pointIndex;
    }

    private static List<(object X, object Y, double XValue, double YValue)> ReadPoints(ChartSeries series)
    {
        var result = new List<(object X, object Y, double XValue, double YValue)>();
        foreach (var item in series.DataSource)
        {
            var x = item?.GetType().GetProperty(series.XName ?? string.Empty)?.GetValue(item);
            var y = item?.GetType().GetProperty(series.YName ?? string.Empty)?.GetValue(item);
            var xValue = ToNumber(x);
            if (!double.IsNaN(xValue))
            {
                // A point whose y is null is drawn at zero in this stub. Syncfusion treats it as
                // an empty point, which by default leaves a gap in the series.
                result.Add((x, y, xValue, y == null ? 0 : Convert.ToDouble(y, CultureInfo.InvariantCulture)));
            }
        }

        return result.OrderBy(p => p.XValue).ToList();
    }

    private static double ToNumber(object value)
    {
        return value switch
        {
            null => double.NaN,
            DateTime date => date.Ticks,
            DateTimeOffset date => date.UtcTicks,
            _ => Convert.ToDouble(value, CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// Rounds up to 1, 2 or 5 times a power of ten, e.g. 37 to 50.
    /// </summary>
    private static double NiceCeiling(double value)
    {
        if (value <= 0)
        {
            return 0;
        }

        var magnitude = Math.Pow(10, Math.Floor(Math.Log10(value)));
        var step = new[] { 1d, 2d, 5d, 10d }.First(m => m * magnitude >= value);
        return step * magnitude;
    }

    private string FormatX(object x)
    {
        var format = Chart.PrimaryXAxis?.LabelFormat;
        return x is IFormattable formattable && format != null
            ? formattable.ToString(format, CultureInfo.CurrentCulture)
            : x?.ToString();
    }

    private static string P(double value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    private static void AddLine(RenderTreeBuilder builder, int sequence, double x1, double y1, double x2, double y2, string color)
    {
        builder.OpenElement(sequence, "line");
        builder.AddAttribute(sequence + 100, "x1", P(x1));
        builder.AddAttribute(sequence + 101, "y1", P(y1));
        builder.AddAttribute(sequence + 102, "x2", P(x2));
        builder.AddAttribute(sequence + 103, "y2", P(y2));
        builder.AddAttribute(sequence + 104, "stroke", color);
        builder.CloseElement();
    }

    private static void AddText(RenderTreeBuilder builder, int sequence, double x, double y, string anchor, string text)
    {
        builder.OpenElement(sequence, "text");
        builder.AddAttribute(sequence + 200, "x", P(x));
        builder.AddAttribute(sequence + 201, "y", P(y));
        builder.AddAttribute(sequence + 202, "text-anchor", anchor);
        builder.AddAttribute(sequence + 203, "fill", "#666");
        builder.AddContent(sequence + 204, text);
        builder.CloseElement();
    }
}
