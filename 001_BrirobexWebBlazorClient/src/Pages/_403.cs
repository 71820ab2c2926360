using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Client.Layouts;

namespace Brirobex.WebBlazor.Client.Pages;

[Route("/403")]
[Layout(typeof(EmptyAnonymousLayout))]
public partial class _403 : ComponentBase
{
}
