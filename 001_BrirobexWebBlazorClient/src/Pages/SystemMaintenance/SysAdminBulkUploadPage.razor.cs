using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Enums;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/system-maintenance/data-management/bulk-upload")]
public partial class SysAdminBulkUploadPage : ComponentBase
{
}
