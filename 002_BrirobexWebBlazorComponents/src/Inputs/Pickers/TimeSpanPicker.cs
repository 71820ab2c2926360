/*
 * Lets the user pick a duration as a count times a unit, from hours to years, and reports every
 * change through SelectedTimeSpanChanged as a TimeSpan. A numeric field edits the count. Either a
 * select or a row of toggle buttons edits the unit, and both go through setters that notify only
 * when the value really changes. Which unit control appears depends on the browser viewport.
 * Initialization subscribes to breakpoint changes and also checks the current size once; each
 * check rerenders only when the small-screen flag flips. Dispose removes the subscription using
 * the id stored when subscribing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

public class TimeSpanPicker : ComponentBase, IDisposable
{
    [Inject] private IBrowserViewportService BreakpointService { get; set; }
    [Parameter] public int MinNumber { get; set; }
    [Parameter] public int MaxNumber { get; set; } = 999;
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Loading { get; set; }
    [Parameter] public EventCallback<TimeSpan> SelectedTimeSpanChanged { get; set; }
    /// <summary>
    /// Each enum value is a number of hours. For example, 3 Weeks gives 168 h × 3 = 504 h, which is
    /// 21 days. Months count as 30 days and Years as 365 days.
    /// </summary>
    private TimeSpan SelectedTimeSpan => TimeSpan.FromHours((int)SelectedOption) * SelectedNumber;
    private bool UseSmallerSelector;
    /// <summary>
    /// The starting value (1 Week) is never reported; only later edits raise
    /// SelectedTimeSpanChanged.
    /// </summary>
    private int SelectedNumber
    {
        get => _selectedNumber;
        set
        {
            if (_selectedNumber == value)
                return;

            _selectedNumber = value;
            SelectedTimeSpanChanged.InvokeAsync(SelectedTimeSpan);
        }
    }
    private TimeSpanEnum SelectedOption
    {
        get => _selectedOption;
        set
        {
            if (_selectedOption == value)
                return;

            _selectedOption = value;
            SelectedTimeSpanChanged.InvokeAsync(SelectedTimeSpan);
        }
    }
    /// <summary>
    /// Enum.GetValues returns the values sorted by their underlying number, so the options run from
    /// Hours to Years.
    /// </summary>
    private readonly List<TimeSpanEnum> TimeSpanOptions = Enum.GetValues<TimeSpanEnum>().ToList();

    private int _selectedNumber = 1;
    private TimeSpanEnum _selectedOption = TimeSpanEnum.Weeks;
    private Guid _breakpointSubscriptionId;

    private enum TimeSpanEnum
    {
        Hours = 1,
        Days = 24,
        Weeks = 24 * 7,
        Months = 24 * 30,
        Years = 24 * 365,
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex gap-2");

        __builder.OpenComponent<BrirobexNumericField<int>>(2);
        // The count is limited to MinNumber..MaxNumber, 0..999 by default. A count of 0 gives
        // TimeSpan.Zero.
        __builder.AddAttribute(3, "Max", MaxNumber);
        __builder.AddAttribute(4, "Min", MinNumber);
        __builder.AddAttribute(5, "Disabled", Disabled);
        __builder.AddAttribute(6, "Class", "ma-0");
        __builder.AddAttribute(7, "Style", "width: 70px;");
        __builder.AddAttribute(8, "Value", SelectedNumber);
        __builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<int>(this, __value => SelectedNumber = __value));
        __builder.CloseComponent();

        // Small screens get a compact select, and larger ones get one toggle button per unit.
        if (UseSmallerSelector)
        {
            __builder.OpenComponent<BrirobexSelect<TimeSpanEnum>>(10);
            __builder.AddAttribute(11, "Items", TimeSpanOptions);
            __builder.AddAttribute(12, "SelectedItem", _selectedOption);
            // The select passes no mouse event, so null goes to SelectedChanged, which ignores
            // that argument.
            __builder.AddAttribute(13, "SelectedItemChanged", EventCallback.Factory.Create<TimeSpanEnum>(this, (TimeSpanEnum o) => SelectedChanged(null, o)));
            __builder.AddAttribute(14, "ToStringFunc", (Func<TimeSpanEnum, string>)(o => o.ToString()));
            __builder.AddAttribute(15, "FullWidth", true);
            __builder.AddAttribute(16, "Disabled", Disabled);
            __builder.AddAttribute(17, "Style", "min-width: 120px");
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<BrirobexButtonGroup>(18);
            __builder.AddAttribute(19, "Style", "height: 48px;");
            __builder.AddAttribute(20, "ChildContent", (RenderFragment)(__builder2 =>
            {
                foreach (var option in TimeSpanOptions)
                {
                    __builder2.OpenComponent<BrirobexButton>(21);
                    __builder2.AddAttribute(22, "Type", ButtonType.Tertiary);
                    __builder2.AddAttribute(23, "Disabled", Disabled);
                    __builder2.AddAttribute(24, "Selected", option == _selectedOption);
                    __builder2.AddAttribute(25, "Loading", Loading);
                    // option is a fresh variable on each iteration, so each button reports its own
                    // unit.
                    __builder2.AddAttribute(26, "OnClick", EventCallback.Factory.Create(this, (MouseEventArgs obj) => SelectedChanged(obj, option)));
                    __builder2.AddAttribute(27, "ButtonClass", "h100");
                    __builder2.AddAttribute(28, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<BrirobexText>(29);
                        __builder3.AddAttribute(30, "Size", Brirobex.WebShared.Enums.FontSize.Sm);
                        // The selected unit's label is bold, which is why SelectedChanged forces a
                        // rerender.
                        __builder3.AddAttribute(31, "Weight", option == _selectedOption ? Brirobex.WebShared.Enums.FontWeight.Bold : Brirobex.WebShared.Enums.FontWeight.Medium);
                        __builder3.AddAttribute(32, "Color", Disabled ? FontColor.Neutral : FontColor.Black);
                        __builder3.AddAttribute(33, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.AddContent(34, option);
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }

        __builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // fireImmediately is false, so the current size is asked for explicitly just below; this
        // sets the right layout on first use.
        await BreakpointService.SubscribeAsync(_breakpointSubscriptionId = Guid.NewGuid(), args => ScreenSizeChanged(args.Breakpoint), fireImmediately: false);

        var breakpoint = await BreakpointService.GetCurrentBreakpointAsync();
        ScreenSizeChanged(breakpoint);
    }

    public void Dispose()
    {
        // Uses the same id stored at subscribe time.
        BreakpointService.UnsubscribeAsync(_breakpointSubscriptionId);
    }

    /// <summary>
    /// The breakpoint argument is not used; the method asks the service whether the window is
    /// SmAndDown. The rerender goes through InvokeAsync because the service callback may arrive
    /// outside the renderer's context.
    /// </summary>
    private async void ScreenSizeChanged(Breakpoint breakpoint)
    {
        var isMediaSize = await BreakpointService.IsBreakpointWithinWindowSizeAsync(Breakpoint.SmAndDown);

        if (isMediaSize != UseSmallerSelector)
        {
            UseSmallerSelector = isMediaSize;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Selecting the current unit again does nothing. Otherwise the setter raises
    /// SelectedTimeSpanChanged and the view refreshes the highlighted button.
    /// </summary>
    private void SelectedChanged(MouseEventArgs obj, TimeSpanEnum selectedOption)
    {
        if (SelectedOption == selectedOption)
            return;

        SelectedOption = selectedOption;
        InvokeAsync(StateHasChanged);
    }
}
