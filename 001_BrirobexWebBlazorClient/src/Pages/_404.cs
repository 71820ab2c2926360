using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages;

[Route("/404")]
[Layout(typeof(EmptyAnonymousLayout))]
public partial class _404 : ComponentBase
{
}
