/*
 * Renders a stepped form header with a back button, tab buttons, help content and a save button.
 * It then cascades itself to its child content, so child tabs can register through AddTab and
 * RemoveTab. The parent owns the active tab: this component never assigns ActiveTab and only
 * raises ActiveTabChanged, so the parent has to bind it. Validate checks every tab, switches to
 * the first one with an invalid element, waits for the re-render and scrolls that element into
 * view. The JS scroll wrapper is set up during initialization and signalled through a completion
 * source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Forms;

/// <summary>
///     A form that has multiple tabs that are displayed in a stepped order. The tabs can be progressed at the user's
///     discretion
/// </summary>
public class TabbedForm : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute on each element and markup string so stylesheet rules scoped by
    /// this attribute match. It must equal the stylesheet's scope value.
    /// </summary>
    private const string CssScope = "b-329o776e78";

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    /// <summary>
    ///     The currently active <see cref="FormTab" />
    /// </summary>
    [Parameter]
    public FormTab? ActiveTab { get; set; }

    /// <summary>
    ///     Fired when the currently active <see cref="FormTab" /> has changed
    /// </summary>
    [Parameter]
    public EventCallback<FormTab?> ActiveTabChanged { get; set; }

    /// <summary>
    ///     A <see cref="RenderFragment" /> to render at the bottom of the form
    /// </summary>
    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    ///     A <see cref="RenderFragment" /> to render that contains helpful content for the user, displayed alongside the
    ///     Back and Next buttons
    /// </summary>
    [Parameter]
    public RenderFragment? HelpContent { get; set; }

    /// <summary>
    ///     Whether the form is mid save and has taken action
    /// </summary>
    [Parameter]
    public bool Loading { get; set; }

    /// <summary>
    ///     Whether the save button is enabled and the form can be submitted
    /// </summary>
    [Parameter]
    public bool CanSave { get; set; }

    /// <summary>
    ///     Fired when the save button is pressed and the form has been submitted
    /// </summary>
    [Parameter]
    public EventCallback OnSaveClicked { get; set; } = default!;

    /// <summary>
    ///     Fired when the back button is pressed and the previous tab is requested
    /// </summary>
    [Parameter]
    public EventCallback OnBackClicked { get; set; }

    /// <summary>
    /// Kept parallel with _tabTitles by AddTab and RemoveTab, so the same index refers to a tab and
    /// its title. Registration order is display order.
    /// </summary>
    private readonly List<FormTab> _tabs = new();

    private readonly List<string> _tabTitles = new();

    /// <summary>
    /// Completes only after _pageScroll is created and initialized, so Validate can await it before
    /// scrolling.
    /// </summary>
    private readonly TaskCompletionSource _scrollerLoadedTask = new();

    [Inject]
    private IJSRuntime Js { get; set; } = default!;

    private PageScrollInteropWrapper? _pageScroll;

    /// <summary>
    /// Returns -1 when ActiveTab is null or not registered. In that case no tab shows as selected
    /// or completed.
    /// </summary>
    private int ActiveTabIndex => _tabs.IndexOf(ActiveTab!);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tabbed-form");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "header-container-overlay");
        builder.AddAttribute(5, CssScope);
        builder.AddMarkupContent(6, $"<div class=\"header-overlay-blur\" {CssScope}></div>");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex gap-2 px-4 pt-4 px-lg-8 above-blur");
        builder.AddAttribute(9, CssScope);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "d-flex justify-space-between w100");
        builder.AddAttribute(12, CssScope);

        // Raises OnBackClicked directly rather than calling Back, so the parent decides what Back
        // means.
        builder.OpenComponent<BrirobexIconButton>(13);
        builder.AddComponentParameter(14, "Icon", "icon-chevron-left");
        builder.AddComponentParameter(15, "Type", ButtonType.TertiaryText);
        builder.AddComponentParameter(16, "OnClick", OnBackClicked);
        builder.CloseComponent();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "d-none d-md-flex gap-8");
        builder.AddAttribute(19, CssScope);
        // The same buttons are rendered again below. The d-none d-md-flex classes show this row
        // from md width upward, and the second row only below md.
        RenderTabButtons(builder);
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, CssScope);
        builder.AddContent(22, HelpContent);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenComponent<BrirobexButton>(23);
        builder.AddComponentParameter(24, "Type", ButtonType.Primary);
        // Wraps the parameterless OnSaveClicked into the MouseEventArgs callback that the button's
        // OnClick expects.
        builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveClicked));
        builder.AddComponentParameter(26, "Disabled", !CanSave);
        builder.AddComponentParameter(27, "Size", ButtonSize.Md);
        builder.AddComponentParameter(28, "Loading", Loading);
        builder.AddComponentParameter(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, Resource.Save)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "above-blur");
        builder.AddAttribute(33, CssScope);

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "d-flex d-md-none justify-center gap-4 gap-sm-8 px-4 px-lg-8 mt-4");
        builder.AddAttribute(36, CssScope);
        RenderTabButtons(builder);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenComponent<MudDivider>(37);
        builder.AddComponentParameter(38, "Style", "position: relative;");
        builder.CloseComponent();

        builder.CloseElement();

        builder.AddMarkupContent(39, $"<div class=\"header-overlay-spacer\" {CssScope}></div>");

        // Child FormTab components receive this instance as a cascading value and register with
        // it.
        builder.OpenComponent<CascadingValue<TabbedForm>>(40);
        builder.AddComponentParameter(41, "Value", this);
        builder.AddComponentParameter(42, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.AddContent(43, Footer);

        builder.CloseElement();
    }

    /// <summary>
    /// For three tabs with the active index at 1, tab 0 shows completed and tab 1 selected. Both
    /// chevrons show selected (1 &gt;= 0 and 1 &gt;= 1), and no chevron follows the last tab.
    /// </summary>
    private void RenderTabButtons(RenderTreeBuilder builder)
    {
        for (var i = 0; i < _tabTitles.Count; i++)
        {
            // The for-loop variable is shared across iterations, so the lambda must capture this
            // per-iteration copy. Capturing i would see its final value, Count, and index past the
            // end.
            var tabIndex = i;

            builder.OpenComponent<BrirobexTabButton>(0);
            builder.AddComponentParameter(1, "IsSelected", ActiveTabIndex == tabIndex);
            // Clicking a tab only asks the parent to activate it. The bool value passed in is
            // ignored.
            builder.AddComponentParameter(2, "IsSelectedChanged",
                EventCallback.Factory.Create<bool>(this, async _ => await ActiveTabChanged.InvokeAsync(_tabs[tabIndex])));
            builder.AddComponentParameter(3, "IsCompleted", ActiveTabIndex > tabIndex);
            builder.AddComponentParameter(4, "Title", _tabTitles[tabIndex]);
            builder.CloseComponent();

            if (tabIndex < _tabTitles.Count - 1)
            {
                builder.OpenComponent<TabChevron>(5);
                builder.AddComponentParameter(6, "IsSelected", ActiveTabIndex >= tabIndex);
                builder.CloseComponent();
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        _pageScroll = new PageScrollInteropWrapper(Js);
        await _pageScroll.Init();

        _scrollerLoadedTask.TrySetResult();
    }

    /// <summary>
    /// Replaced each time Validate forces a render. OnAfterRenderAsync completes the current
    /// instance with true.
    /// </summary>
    private TaskCompletionSource<bool> _renderCompletedTask = new();

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        _renderCompletedTask.TrySetResult(true);
    }

    /// <summary>
    /// Every tab's form is queried, but only the first tab with an invalid element is activated and
    /// scrolled to. After that, allValid is false and later invalid tabs are skipped. The result is
    /// true only when no tab reports an invalid element.
    /// </summary>
    public async Task<bool> Validate()
    {
        var allValid = true;

        foreach (var tab in _tabs)
        {
            var invalidElementId = await tab.FormRef.FirstInvalidElementIdOrNull();

            if (invalidElementId == null || !allValid)
            {
                continue;
            }

            await ActiveTabChanged.InvokeAsync(tab);
            // Completing the old source with false releases any overlapping Validate call still
            // waiting on it, and that call returns false. The new source then waits for this
            // call's render.
            _renderCompletedTask.TrySetResult(false);
            _renderCompletedTask = new TaskCompletionSource<bool>();
            // InvokeAsync runs StateHasChanged on the renderer's context. The render that follows
            // triggers OnAfterRenderAsync, which completes the new source with true.
            await InvokeAsync(StateHasChanged);

            // False here means another Validate call replaced the source before this render
            // finished.
            if (!await _renderCompletedTask.Task)
            {
                return false;
            }

            await _scrollerLoadedTask.Task;
            // _pageScroll is non-null here because the scroller task completes only after it is
            // assigned and initialized.
            await _pageScroll!.ScrollToCenter(invalidElementId);

            allValid = false;
        }

        return allValid;
    }

    /// <summary>
    /// Does nothing on the first tab or when no tab is active (-1 gives -2). The callback is not
    /// awaited.
    /// </summary>
    public void Back()
    {
        var previousTabIndex = ActiveTabIndex - 1;

        if (previousTabIndex < 0)
        {
            return;
        }

        ActiveTabChanged.InvokeAsync(_tabs[previousTabIndex]);
    }

    /// <summary>
    /// Does nothing on the last tab. With no active tab, -1 + 1 = 0 moves to the first tab.
    /// </summary>
    public void Next()
    {
        var nextTabIndex = ActiveTabIndex + 1;

        if (nextTabIndex >= _tabs.Count)
        {
            return;
        }

        ActiveTabChanged.InvokeAsync(_tabs[nextTabIndex]);
    }

    /// <summary>
    /// The first tab registered becomes active through the callback. Later tabs are only appended.
    /// </summary>
    internal void AddTab(FormTab tab, string title)
    {
        _tabs.Add(tab);
        _tabTitles.Add(title);

        if (_tabs.Count == 1)
        {
            ActiveTabChanged.InvokeAsync(tab);
        }
    }

    /// <summary>
    /// An unregistered tab gives an index of -1, and RemoveAt then throws
    /// ArgumentOutOfRangeException. Removing a tab neither changes the active tab nor requests a
    /// render.
    /// </summary>
    internal void RemoveTab(FormTab tab)
    {
        var idx = _tabs.IndexOf(tab);

        _tabs.RemoveAt(idx);
        _tabTitles.RemoveAt(idx);
    }
}
