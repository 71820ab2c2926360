/*
 * Backs a component that shows dismissed risk summaries in a StandardTable. The parent supplies
 * the company, the loading flag, the batch loader and the click callbacks, can ask the table to
 * reload through ReloadTableData, and receives the clicked row's model.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Enums.Risk;
using Brirobex.WebBlazor.Components.Models.Risks;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class DismissedRiskRecordsTable : ComponentBase
{
    /// <summary>
    /// Handle to the table instance; it must be assigned before ReloadTableData runs.
    /// </summary>
    private StandardTable<DismissedRiskSummaryModel> _tableRef;

    [Inject] private IRisksService RiskService { get; set; }

    [Parameter] public long CompanyId { get; set; }
    [Parameter] public bool Loading { get; set; }
    /// <summary>
    /// Delegate handed to the table for fetching rows, so this component keeps no row data itself.
    /// </summary>
    [Parameter] public StandardTable<DismissedRiskSummaryModel>.GetBatch GetServerData { get; set; }
    [Parameter] public EventCallback<DismissedRiskSummaryModel> RowClicked { get; set; }
    [Parameter] public EventCallback<DismissedRiskSummaryModel> UndoClicked { get; set; }

    /// <summary>
    /// Public so that a parent holding a reference to this component can make the table reload its
    /// server data.
    /// </summary>
    public async Task ReloadTableData()
    {
        await _tableRef.ReloadServerData();
    }


    /// <summary>
    /// Unwraps the row event and passes only the row's model to RowClicked, so parents never handle
    /// the table's event type.
    /// </summary>
    private async Task OnRowClicked(TableRowClickEventArgs<DismissedRiskSummaryModel> obj) =>
        await RowClicked.InvokeAsync(obj.Item);
}
