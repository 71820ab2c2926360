/*
 * Chart data for recorded movements: a dated total series, plus named groups of named series of
 * the same dated counts.
 */
namespace Brirobex.WebBlazor.Components.Services;

public class RecordedMovementsGraphData
{
    public List<DataPoint> Total { get; set; }

    public List<DataGroup> Questions { get; set; }
}

public record DataGroup(string Name, List<DataSeries> Series);

public record DataSeries(string Name, List<DataPoint> Values);

public record DataPoint(DateTime Date, uint Value);
