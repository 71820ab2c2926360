/*
 * Shows a centered pagination bar that shrinks to fewer page buttons on screens narrower than the
 * large breakpoint. On initialization it subscribes to viewport changes under a fresh id. Each
 * change recomputes the middle and boundary counts and re-renders, and Dispose drops the
 * subscription using that same id. Selected is bound both ways: clicks set it through the lambda,
 * and the setter reports real changes to the parent.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Services;
namespace Brirobex.WebBlazor.Components.Inputs;

public class ResponsivePaginator : ComponentBase, IDisposable
{
  [Inject]
  private IBrowserViewportService _breakpointService { get; set; } = default!;
  [Parameter]
  public bool IsLoading { get; set; } = false;
  [Parameter]
  public int NumberOfPages { get; set; } = 0;
  [Parameter]
  public EventCallback<int> SelectedChanged { get; set; }
  private int _selected;
  [Parameter]
  public int Selected
  {
    get => _selected;
    set
    {
      if (_selected == value)
        return;
      _selected = value;
      // The notification task is discarded, so the setter returns without waiting for the parent.
      _ = SelectedChanged.InvokeAsync(_selected);
    }
  }
  /// <summary>
  /// These start at the wide layout; because fireImmediately is false, they keep these values until
  /// the first viewport change.
  /// </summary>
  private int _middleCount = 3;
  private int _boundaryCount = 3;
  private Guid _breakpointSubscriptionId;

  protected override async Task OnInitializedAsync()
  {
    await base.OnInitializedAsync();
    var subscriptionResult = Guid.NewGuid(); await _breakpointService.SubscribeAsync(subscriptionResult, args => ScreenSizeChanged(args.Breakpoint), fireImmediately: false);
    _breakpointSubscriptionId = subscriptionResult;
  }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", "d-flex justify-center");
    __builder.OpenComponent<MudPagination>(2);
    __builder.AddComponentParameter(3, "Count", (object?)NumberOfPages);
    __builder.AddComponentParameter(4, "Disabled", (object?)IsLoading);
    __builder.AddComponentParameter(5, "MiddleCount", (object?)_middleCount);
    __builder.AddComponentParameter(6, "BoundaryCount", (object?)_boundaryCount);
    __builder.AddComponentParameter(7, "Class", "py-4");
    __builder.AddComponentParameter(8, "Selected", (object?)Selected);
    __builder.AddComponentParameter(9, "SelectedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Selected = __value, Selected)));
    __builder.CloseComponent();
    __builder.CloseElement();
  }

  /// <summary>
  /// Ignores the passed breakpoint and asks the service directly: large or wider gets 3 and 3,
  /// anything smaller gets 1 and 1. StateHasChanged runs through InvokeAsync because this callback
  /// can arrive outside the renderer's context.
  /// </summary>
  private async void ScreenSizeChanged(Breakpoint breakpoint)
  {
    if (await _breakpointService.IsBreakpointWithinWindowSizeAsync(Breakpoint.LgAndUp))
    {
      _middleCount = 3;
      _boundaryCount = 3;
    }
    else
    {
      _middleCount = 1;
      _boundaryCount = 1;
    }
    await InvokeAsync(() => StateHasChanged());
  }

  public void Dispose()
  {
    _breakpointService.UnsubscribeAsync(_breakpointSubscriptionId);
  }

}
