namespace Brirobex.WebBlazor.Components.Shared;

public partial class PageHeader
{
	
}
