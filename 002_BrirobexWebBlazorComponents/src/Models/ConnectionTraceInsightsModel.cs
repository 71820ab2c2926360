/*
 * Summary counts for a connection trace: properties, movements and unique connections.
 */
namespace Brirobex.WebBlazor.Components.Models;

public class ConnectionTraceInsightsModel
{
    public int TotalProperties { get; set; }
    public int TotalMovements { get; set; }
    public int TotalUniqueConnections { get; set; }
}
