using MudBlazor;

namespace Brirobex.WebBlazor.Components.Shared;

public partial class SelectableListItem : MudListItem<object>
{
    
}
