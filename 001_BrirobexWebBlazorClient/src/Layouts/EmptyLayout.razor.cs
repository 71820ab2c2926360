using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Client.Layouts;

public partial class EmptyLayout: LayoutComponentBase;
