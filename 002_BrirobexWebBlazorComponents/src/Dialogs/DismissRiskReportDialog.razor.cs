/*
 * Renders the dialog for dismissing a risk report. An EmptyBaseDialog hosts
 * DismissRiskReportDialogForm, and that form's submit callback passes a reason string to
 * DismissReport. DismissReport sends the reason to the risk report service together with
 * PropertyId and RiskReportId. Visibility is two-way bound through IsVisible and IsVisibleChanged,
 * and both cancelling and a successful dismissal close the dialog through OnIsVisibleChanged.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Services.Property;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class DismissRiskReportDialog : ComponentBase
{
    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public long RiskReportId { get; set; }

    [Parameter]
    public long PropertyId { get; set; }

    [Parameter]
    public EventCallback RiskReportDismissed { get; set; }

    private bool _loading;

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IPropertyRiskReportService PropertyRiskReportService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", IsVisible);
        builder.AddComponentParameter(2, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, OnIsVisibleChanged));
        // _loading is passed on as the dialog's Loading state, so each render reflects whether a
        // dismissal call is in flight.
        builder.AddComponentParameter(3, "Loading", _loading);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<DismissRiskReportDialogForm>(5);
            content.AddComponentParameter(6, "RiskReportId", RiskReportId);
            content.AddComponentParameter(7, "PropertyId", PropertyId);
            content.AddComponentParameter(8, "DismissRiskReport", EventCallback.Factory.Create<string>(this, DismissReport));
            content.AddComponentParameter(9, "OnCancel", EventCallback.Factory.Create(this, Cancel));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private async Task OnIsVisibleChanged(bool isVisible)
    {
        // The parent is notified only when the value actually changes, so closing an already
        // hidden dialog raises no second IsVisibleChanged.
        if (IsVisible != isVisible)
        {
            IsVisible = isVisible;
            await IsVisibleChanged.InvokeAsync(IsVisible);
        }
    }

    /// <summary>
    /// Closes the dialog and notifies the parent through IsVisibleChanged.
    /// </summary>
    private Task Cancel() => OnIsVisibleChanged(false);

    private async Task DismissReport(string reason)
    {
        // The handler is an EventCallback bound to this component, so Blazor re-renders at the
        // await and the busy state shows while the service call runs.
        _loading = true;
        var result = await PropertyRiskReportService.DismissRiskReport(PropertyId, RiskReportId, reason);
        _loading = false;

        // On a false result no message appears, the parent is not notified and the dialog stays
        // open.
        if (result)
        {
            Snackbar.Add(Resources.Resource.Dismissed, Severity.Success);

            if (RiskReportDismissed.HasDelegate)
            {
                await RiskReportDismissed.InvokeAsync();
            }

            await OnIsVisibleChanged(false);
        }
    }
}
