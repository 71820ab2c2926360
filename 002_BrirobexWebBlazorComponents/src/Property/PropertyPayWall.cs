using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Property;

public partial class PropertyPayWall : ComponentBase
{
}
