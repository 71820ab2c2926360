namespace Brirobex.WebBlazor.Components.Risks;

public partial class DeleteRiskDialog
{

}
