using System;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.OSI.Dashboard;
/// <summary>
/// Dashboard tiles; Loaded says whether tile data is present.
/// </summary>
public interface IDashboardTiles
{        
    bool Loaded { get; set; }

    /// <summary>
    /// Indicate that new filters want to be requested and loaded
    /// </summary>    
    public Task RefreshDataFromServer();

    /// <summary>
    /// Client has new filters to view, so use requested filters to update tile information
    /// </summary>    
    public void UpdateData(DateTime requestedStartDate, DateTime requestedEndDate);
}
