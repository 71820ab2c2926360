/*
 * Sets a visitor's induction state for a property. Switching on calls the visitor service at once;
 * switching off only stores a deferred revert call and raises a dialog flag. The local Visitor's
 * IsInducted changes only after the service call returns.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Documents;

namespace Brirobex.WebBlazor.Components.Visitors;

public partial class VisitorProfile : ComponentBase
{
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public VisitorDetailsDto Visitor { get; set; }
    [Inject] private IVisitorService VisitorService { get; set; }
    private Func<Task> _revertFunc;
    private bool _revertDialogVisible;

    private async Task InductSwitchTapped(bool toInduct)
    {
        if (toInduct)
        {
            await Induct(toInduct: true);
        }
        else
        {
            // Nothing is sent here: the revert runs only when something later invokes _revertFunc.
            _revertFunc = async () => await Induct(toInduct: false);
            this._revertDialogVisible = true;
        }
    }

    private async Task Induct(bool toInduct)
    {
        await VisitorService.VisitorInduction(PropertyId, new InductVisitorDto
        {
            VisitingUserId = Visitor.VisitingUserId,
            Revert = !toInduct,
        });
        // If the service call throws, this line is skipped and the local flag keeps its old value.
        Visitor.IsInducted = toInduct;
    }
}
