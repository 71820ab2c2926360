/*
 * Renders a dropdown select that supports single or multiple selection, filtering of a local list
 * or debounced server lookups, free-text custom values and chips for multi-selections, and it
 * takes part in form validation. BuildRenderTree draws the label, then a CommandMenuDropdown whose
 * activator comes from RenderActivator and whose list comes from RenderMenuItems, then the error
 * and hint lines. Typing, key presses and item clicks flow through UpdateInputValue, OnKeyDown and
 * the click handlers into SelectItem, SetSelectedItem and DeselectItem. A single selection is only
 * reported through SelectedItemChanged, while SelectedItems is edited in place or replaced and
 * then reported. Every assignment of false to DropdownOpen runs OnCloseDropdown, which reconciles
 * the typed text with the selection. The component registers with a cascaded form on
 * initialization and unregisters on Dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Dropdowns;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Extensions;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Inputs.Select
{
    /// <summary>
    /// Implements IOpFormField so a cascaded IOpForm can call Validate and GetElementId. Dispose
    /// does nothing except remove the instance from that form.
    /// </summary>
    public class BrirobexSelect<T> : ComponentBase, IOpFormField, IDisposable
    {
        /// <summary>
        /// Added as a valueless attribute to each plain HTML element this class emits directly, so
        /// styles keyed on it match those elements; child components such as MudIcon and
        /// BrirobexTag do not receive it.
        /// </summary>
        private const string ScopeAttribute = "b-w0lh4p2q6v";

        [Parameter]
        public bool ShowSelectAll { get; set; }

        [Parameter]
        public bool IsCurved { get; set; }

        /// <summary>
        /// Read here but never assigned by this class. SetSelectedItem only raises
        /// SelectedItemChanged, so a selection persists only if the parent passes the new value
        /// back.
        /// </summary>
        [Parameter]
        public T? SelectedItem { get; set; }

        [Parameter]
        public EventCallback<T?> SelectedItemChanged { get; set; }

        [Parameter]
        public EventCallback<List<T>> SelectedItemsChanged { get; set; }

        [Parameter]
        public string? Label { get; set; }

        [Parameter]
        public string? Icon { get; set; }

        [Parameter]
        public string? Placeholder { get; set; }

        [Parameter]
        public string? Hint { get; set; }

        [Parameter]
        public bool Searchable { get; set; }

        [Parameter]
        public bool Clearable { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        /// <summary>
        /// Supplies the text for chips, list rows, the input value, default search matching and the
        /// custom-value comparison. When null, the item's own ToString is used.
        /// </summary>
        [Parameter]
        public Func<T, string>? ToStringFunc { get; set; }

        [Parameter]
        public RenderFragment<T>? ChildContent { get; set; }

        [Parameter]
        public RenderFragment<T>? InputTemplate { get; set; }

        [Parameter]
        public RenderFragment? HintContent { get; set; }

        /// <summary>
        /// Receives an item and the current InputValue. It is consulted only when Searchable is
        /// true, the text is not blank and GetServerData is null; otherwise no text filtering
        /// happens on the client.
        /// </summary>
        [Parameter]
        public Func<T, string, bool>? SearchFunc { get; set; }

        /// <summary>
        /// When set, the menu lists the results of this lookup instead of Items. Those results are
        /// only capped by MaxDisplayItems and are not text-filtered again.
        /// </summary>
        [Parameter]
        public Func<string, Task<List<T>>>? GetServerData { get; set; }

        [Parameter]
        public bool MultiSelect { get; set; }

        // URI for the image displayed on chips
        [Parameter]
        public Func<T, string>? ChipImageUri { get; set; }

        [Parameter]
        public string? ChipStyle { get; set; }

        [Parameter]
        public string? Style { get; set; }

        [Parameter]
        public string? Class { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Caps how many rows the menu shows, applied after text filtering. For example, 50 matches
        /// with a cap of 10 shows the first 10.
        /// </summary>
        [Parameter]
        public int? MaxDisplayItems { get; set; }

        /// <summary>
        /// Exceeding this does not block further selection. It only makes GetValidationErrors
        /// return MaximumErrorText, which shows even before Validate has been called.
        /// </summary>
        [Parameter]
        public int? MaxSelectedItems { get; set; }
        [Parameter]
        public string? MaximumErrorText { get; set; }

        /// <summary>
        /// When true a flex wrap is not applied so items such as chips force the height to extend, visibility is cut off,
        /// and the items scroll inside the select input itself
        /// </summary>
        [Parameter]
        public bool ScrollChips { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool AppendOptionalOnNotRequired { get; set; }

        /// <summary>
        /// Lets default(T) count as a selection. For example, with int items, 0 is treated as no
        /// selection unless this is true.
        /// </summary>
        [Parameter]
        public bool AllowDefault { get; set; }

        [Parameter]
        public bool ShowCount { get; set; }

        [Parameter]
        public bool DarkMode { get; set; }

        [Parameter]
        public MudBlazor.Size InputSize { get; set; } = Size.Medium;

        /// <summary>
        /// Typed text becomes a selection only when T is string, because SelectCustomValue performs
        /// the cast only in that case.
        /// </summary>
        [Parameter]
        public bool AllowCustomValue { get; set; }


        [Parameter]
        public int? CustomValueMaxLength { get; set; }

        /// <summary>
        /// While true, typing clears the current single selection, and closing the dropdown keeps
        /// the typed text instead of resetting it to the selected item's text.
        /// </summary>
        [Parameter]
        public bool KeepSearchTextOnClose { get; set; }

        /// <summary>
        /// When set, touching the component asks the page-scroll interop to focus the element with
        /// this id.
        /// </summary>
        [Parameter]
        public string? OnFocusElementId { get; set; }

        [Parameter]
        public EventCallback Submit { get; set; }

        /// <summary>
        /// Holds the text shown in the HTML input. It is both a parameter and assigned internally,
        /// so a parent that passes it on every render overrides the internal changes.
        /// </summary>
        [Parameter]
        public string? InputValue { get; set; }

        [Parameter]
        public EventCallback<string?> InputValueChanged { get; set; }

        [Parameter]
        public EventCallback<string?> DropdownClosed { get; set; }

        [Parameter]
        public bool IsWizardStyle { get; set; }

        [Parameter]
        public bool HasDividers { get; set; }

        [Parameter]
        public bool NoSelectedInputWrap { get; set; }

        [Parameter]
        public bool DontShowTemplateInInput { get; set; }

        [CascadingParameter]
        public IOpForm? Form { get; set; }

        [Parameter]
        public string? MenuClass { get; set; }

        [Inject]
        private IJSRuntime Js { get; set; } = default!;

        /// <summary>
        /// Recomputed on every access, and the rendering and key handling read it several times per
        /// pass.
        /// </summary>
        private IEnumerable<T> DisplayedItems => GetServerData != null ? FilterItems(_serverItems) : FilterItems(Items);

        /// <summary>
        /// Hides the text input when a template already shows the selection, or when chips exist
        /// and either the list is not searchable or the dropdown is closed.
        /// </summary>
        private bool HideHtmlInput => ShowTemplateInInput
                                      || NotSearchableMultiWithSelection
                                      || ClosedMultiWithSelection;

        private bool NotSearchableMultiWithSelection => HasSelectedItems && !Searchable;

        private bool ClosedMultiWithSelection => HasSelectedItems && !DropdownOpen;

        /// <summary>
        /// A search-capable list shows the template only while closed, so the user can type into
        /// the input while the dropdown is open.
        /// </summary>
        private bool ShowTemplateInInput => HasSelectedItem
                                            && ChildContent != null
                                            && (Searchable == false || _dropdownOpen == false)
                                            && !DontShowTemplateInInput;

        private bool ShowInputTemplateInInput => HasSelectedItem
                                            && InputTemplate != null
                                            && (Searchable == false || _dropdownOpen == false);

        private bool HasSelectedItemOrItems => HasSelectedItem || HasSelectedItems;

        private bool Readonly => !Searchable;

        private bool HasSelectedItems => SelectedItems.Any();

        /// <summary>
        /// A plain null check is not enough for value types. For example, with int items a
        /// SelectedItem of 0 is non-null but equals default, so it counts as a selection only when
        /// AllowDefault is true.
        /// </summary>
        private bool HasSelectedItem => SelectedItem != null && (AllowDefault || !ItemEquals(SelectedItem, default));

        [Parameter]
        public string SelectAllText { get; set; } = Resource.SelectAll;
        [Parameter]
        public List<T> Items { get; set; } = new();
        [Parameter]
        public List<T> SelectedItems { get; set; } = new List<T>();
        [Parameter]
        public string SelectItemGapClass { get; set; } = "gap-1";
        [Parameter]
        public bool SelectItemJustifySpaceBetween { get; set; } = true;
        [Parameter]
        public int MaxHeight { get; set; } = 260;
        /// <summary>
        /// Marks rows as disabled in the menu. The keyboard handler still moves focus onto such
        /// rows.
        /// </summary>
        [Parameter]
        public Func<T, bool> DisabledFunc { get; set; } = _ => false;

        /// <summary>
        /// Used only when ShowCount is true. It limits the visible chips, and the remainder is
        /// shown as a "+N" count.
        /// </summary>
        [Parameter]
        public int MaxDisplayedSelectedItemTags { get; set; } = 2;

        /// <summary>
        /// Compares counts only. For example, 3 selected items against 3 Items counts as all
        /// selected, and so does an empty selection against an empty list.
        /// </summary>
        private bool AllItemsSelected => SelectedItems.Count == Items.Count;

        private bool AllItemsSelectedAndShouldShow => ShowSelectAll && AllItemsSelected;

        /// <summary>
        /// For example, with MaxSelectedItems 3, a fourth selected item makes this true. A null
        /// maximum never triggers it.
        /// </summary>
        private bool IsOverMaximum => MaxSelectedItems.HasValue && SelectedItems.Count > MaxSelectedItems;

        private bool HasValidationErrors => !string.IsNullOrWhiteSpace(GetValidationErrors());

        private string SizeClass => InputSize switch
        {
            Size.Small => "brirobex-select-sm",
            Size.Medium => "brirobex-select-md",
            _ => "",
        };

        private bool _dropdownOpen;

        /// <summary>
        /// The setter does not check the previous value, so assigning false runs OnCloseDropdown
        /// even if the dropdown was already closed; CloseDropdown guards against that.
        /// </summary>
        private bool DropdownOpen
        {
            get => _dropdownOpen;
            set
            {
                _dropdownOpen = value;
                if (_dropdownOpen == false)
                {
                    OnCloseDropdown();
                }
            }
        }

        private string DerivedClass => new CssBuilder("d-flex flex-column")
                               .AddClass(Class)
                               .AddClass("curved", IsCurved)
                               .AddClass("w100", FullWidth)
                               .Build();

        private ElementReference _htmlInputRef;

        /// <summary>
        /// Unique per instance. It ties the label's for attribute to the input's id and is returned
        /// by GetElementId so a form can locate the field.
        /// </summary>
        private string _fieldId = $"input-{Guid.NewGuid()}";

        /// <summary>
        /// The row highlighted for keyboard navigation. Enter selects it, and InitFocused resets it
        /// whenever the list or the dropdown state changes.
        /// </summary>
        private T? _focusedItem;

        /// <summary>
        /// Read at render time for the keydown preventDefault flag. The browser applies it before
        /// this class handles the event, so a value set during one key press affects the next
        /// press.
        /// </summary>
        private bool _keypressPreventDefault;

        /// <summary>
        /// Set by the arrow keys and cleared by InitFocused. Enter uses it to decide between typed
        /// text and the highlighted row.
        /// </summary>
        private bool _arrowNavigated;

        /// <summary>
        /// Required and length errors stay hidden until Validate has run once, either from the form
        /// or from typing with AllowCustomValue.
        /// </summary>
        private bool _validateCalled;

        /// <summary>
        /// Replaces the menu contents with a spinner until a server lookup finishes.
        /// </summary>
        private bool _loadingSearchResults;

        private IEnumerable<T> _serverItems = new List<T>();

        /// <summary>
        /// Set on every keystroke and cleared by SelectItem. It prevents OnParametersSetAsync from
        /// overwriting text the user is typing, and it tells OnCloseDropdown whether typed text
        /// needs reconciling.
        /// </summary>
        private bool _hasTypedSinceLastSelect;

        /// <summary>
        /// Completed after the page-scroll interop has been initialized, so touch handlers that
        /// arrive earlier wait instead of using an uninitialized wrapper.
        /// </summary>
        private readonly TaskCompletionSource _inputLoadedTask = new();

        private PageScrollInteropWrapper _pageScroll = null!;

        /// <summary>
        /// The sequence numbers are fixed per source position so Blazor's diff can match elements
        /// between renders. The two render fragments use their own ranges starting at 100 and 200.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", DerivedClass);
            // The disabled colour and the caller's Style are joined with a space, so both apply
            // when Style is set.
            builder.AddAttribute(2, "style", (Disabled ? "color: var(--web-gray-300);" : "") + " " + Style);
            builder.AddAttribute(3, "ontouchstart", EventCallback.Factory.Create<TouchEventArgs>(this, OnFocused));
            builder.AddAttribute(4, ScopeAttribute);

            if (!string.IsNullOrWhiteSpace(Label))
            {
                builder.OpenElement(5, "label");
                builder.AddAttribute(6, "for", _fieldId);
                builder.AddAttribute(7, "class", "select-input-label body-1");
                builder.AddAttribute(8, ScopeAttribute);

                builder.OpenElement(9, "span");
                builder.AddAttribute(10, ScopeAttribute);
                builder.AddContent(11, Label);
                builder.CloseElement();

                builder.OpenElement(12, "span");
                builder.AddAttribute(13, ScopeAttribute);
                // Adds the optional marker only when the caller opts in and the field is not
                // required. Otherwise the span renders empty.
                builder.AddContent(14, AppendOptionalOnNotRequired && !Required ? Resource.OptionalInBrackets : "");
                builder.CloseElement();

                builder.OpenElement(15, "span");
                builder.AddAttribute(16, "class", "select-input-label-star");
                builder.AddAttribute(17, ScopeAttribute);
                builder.AddContent(18, Required ? "*" : string.Empty);
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.OpenComponent<CommandMenuDropdown>(19);
            builder.AddComponentParameter(20, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(21, "RelativeWidth", true);
            builder.AddComponentParameter(22, "MaxHeight", MaxHeight);
            builder.AddComponentParameter(23, "OverflowBehavior", (OverflowBehavior)3);
            // In server mode, the list is hidden while there is no search text, since no lookup
            // has produced results yet.
            builder.AddComponentParameter(24, "ListStyle", GetServerData != null && string.IsNullOrWhiteSpace(InputValue) ? "display: none;" : string.Empty);
            builder.AddComponentParameter(25, "IsWizardStyle", IsWizardStyle);
            builder.AddComponentParameter(26, "HasDividers", HasDividers);
            builder.AddComponentParameter(27, "MenuClass", MenuClass);
            builder.AddComponentParameter(28, "IsOpen", DropdownOpen);
            // Assigns through the DropdownOpen property rather than the field, so a close coming
            // from the menu also runs OnCloseDropdown.
            builder.AddComponentParameter(29, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => { DropdownOpen = value; }));
            builder.AddComponentParameter(30, "Activator", (RenderFragment)RenderActivator);
            builder.AddComponentParameter(31, "MenuItems", (RenderFragment)RenderMenuItems);
            builder.CloseComponent();

            // GetValidationErrors is evaluated again here and in HasValidationErrors, so the
            // message reflects the current state on every render.
            if (HasValidationErrors)
            {
                builder.OpenElement(32, "p");
                builder.AddAttribute(33, "class", "select-input-error body-2");
                builder.AddAttribute(34, ScopeAttribute);
                builder.AddContent(35, GetValidationErrors());
                builder.CloseElement();
            }

            if (!string.IsNullOrWhiteSpace(Hint) || HintContent != null)
            {
                builder.OpenElement(36, "p");
                builder.AddAttribute(37, "class", "select-input-hint body-2");
                builder.AddAttribute(38, ScopeAttribute);
                // HintContent takes precedence when both HintContent and Hint are provided.
                if (HintContent != null)
                {
                    builder.AddContent(39, HintContent);
                }
                else
                {
                    builder.AddContent(40, Hint);
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void RenderActivator(RenderTreeBuilder builder)
        {
            // The is-readonly class follows Searchable, not Disabled.
            var inputClass = new CssBuilder("select-input")
                .AddClass("is-readonly", Readonly)
                .AddClass("is-focused", DropdownOpen)
                .AddClass("has-error", HasValidationErrors)
                .AddClass("is-wizard-style", IsWizardStyle)
                .AddClass("is-disabled", Disabled)
                .AddClass(SizeClass)
                .AddClass("is-dark", DarkMode)
                .Build();

            // A disabled field gets a no-op handler, so clicks do not open the dropdown.
            Func<Task> onInputClick = Disabled ? () => Task.CompletedTask : OpenDropdownAndFocus;

            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", inputClass);
            builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onInputClick));
            builder.AddAttribute(103, ScopeAttribute);

            if (!string.IsNullOrWhiteSpace(Icon))
            {
                builder.OpenComponent<MudIcon>(104);
                builder.AddComponentParameter(105, "Icon", Icon);
                builder.AddComponentParameter(106, "Size", Size.Small);
                builder.AddComponentParameter(107, "Class", "pa-0 text-harvest-midnight-500");
                builder.CloseComponent();
            }

            // The gap is added only while the HTML input is visible next to the chips or template.
            var valueWrapClass = new CssBuilder("select-value-wrap")
                .AddClass("is-scrollable", ScrollChips)
                .AddClass("gap-2", !HideHtmlInput)
                .AddClass("no-wrap", NoSelectedInputWrap)
                .Build();

            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", valueWrapClass);
            builder.AddAttribute(110, ScopeAttribute);

            // Chips are drawn whenever MultiSelect is on and items are selected, and they take
            // precedence over both templates.
            if (MultiSelect && SelectedItems.Any())
            {
                var chipWrapClass = new CssBuilder("chip-wrap hidden-scroll")
                    .AddClass("is-scrollable", ScrollChips)
                    .Build();

                builder.OpenElement(111, "div");
                builder.AddAttribute(112, "class", chipWrapClass);
                builder.AddAttribute(113, ScopeAttribute);

                // When ShowSelectAll is on and everything is selected, a single "select all" chip
                // replaces the individual chips.
                if (AllItemsSelectedAndShouldShow)
                {
                    builder.OpenComponent<BrirobexTag>(114);
                    builder.AddComponentParameter(115, "Text", SelectAllText);
                    builder.AddComponentParameter(116, "Style", ChipStyle);
                    // Cancelling this chip calls SelectAll, which clears the selection because all
                    // items are currently selected.
                    builder.AddComponentParameter(117, "CancelAction", EventCallback.Factory.Create(this, SelectAll));
                    builder.AddComponentParameter(118, "TruncateText", !ScrollChips);
                    builder.CloseComponent();
                }
                else
                {
                    // For example, with ShowCount on, 5 selected items and a limit of 2, the first
                    // two chips render and the "+3" text below covers the rest.
                    IEnumerable<T> tags = ShowCount ? SelectedItems.Take(MaxDisplayedSelectedItemTags) : SelectedItems;

                    foreach (var item in tags)
                    {
                        builder.OpenComponent<BrirobexTag>(119);
                        builder.AddComponentParameter(120, "Text", ItemToString(item));
                        builder.AddComponentParameter(121, "Style", ChipStyle);
                        // Each iteration captures its own item, so each chip's cancel action
                        // removes the item it displays.
                        builder.AddComponentParameter(122, "CancelAction", EventCallback.Factory.Create(this, () => DeselectItem(item)));
                        builder.AddComponentParameter(123, "ImageSrc", ChipImageUri?.Invoke(item));
                        builder.AddComponentParameter(124, "ImageAlt", ItemToString(item));
                        builder.AddComponentParameter(125, "TruncateText", !ScrollChips);
                        builder.AddComponentParameter(126, "Disabled", Disabled);
                        builder.CloseComponent();
                    }
                }

                builder.CloseElement();
            }
            else if (ShowInputTemplateInInput)
            {
                builder.AddContent(127, InputTemplate!(SelectedItem!));
            }
            else if (ShowTemplateInInput)
            {
                builder.AddContent(128, ChildContent!(SelectedItem!));
            }

            var htmlInputWrapClass = new CssBuilder("html-input-wrap")
                .AddClass("is-hidden", HideHtmlInput)
                .Build();

            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", htmlInputWrapClass);
            builder.AddAttribute(131, ScopeAttribute);

            builder.OpenElement(132, "input");
            builder.AddAttribute(133, "id", _fieldId);
            builder.AddAttribute(134, "type", "text");
            builder.AddAttribute(135, "value", InputValue);
            // Every keystroke goes through UpdateInputValue, which opens the menu, filters it and
            // may start a server lookup.
            builder.AddAttribute(136, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, args => UpdateInputValue(args.Value?.ToString())));
            builder.AddAttribute(137, "class", "html-input");
            // Searchable inputs select their existing text on focus, so typing replaces it.
            // Read-only or disabled inputs get no script.
            builder.AddAttribute(138, "onfocus", Readonly || Disabled ? "" : "this.select()");
            // Focusing the input, including by keyboard, opens the dropdown.
            builder.AddAttribute(139, "onfocusin", new Func<Task>(OpenDropdown));
            builder.AddAttribute(140, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            // The flag is the value from the last handled key press; see _keypressPreventDefault.
            builder.AddEventPreventDefaultAttribute(141, "onkeydown", _keypressPreventDefault);
            // The placeholder is hidden once chips exist. A single selection still shows it if the
            // input text is empty.
            builder.AddAttribute(142, "placeholder", SelectedItems.Any() ? "" : Placeholder);
            builder.AddAttribute(143, "readonly", Readonly);
            builder.AddAttribute(144, "disabled", Disabled);
            builder.AddAttribute(145, ScopeAttribute);
            builder.AddElementReferenceCapture(146, value => _htmlInputRef = value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Shows the overflow count for chips cut off by MaxDisplayedSelectedItemTags. For
            // example, 7 selected with a limit of 2 renders "+5".
            if (!AllItemsSelectedAndShouldShow && MultiSelect && ShowCount && SelectedItems.Count > MaxDisplayedSelectedItemTags)
            {
                builder.OpenComponent<BrirobexText>(147);
                builder.AddComponentParameter(148, "Style", "margin-left: 18px;");
                builder.AddComponentParameter(149, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(150, "+");
                    content.AddContent(151, (SelectedItems.Count - MaxDisplayedSelectedItemTags).ToString());
                }));
                builder.CloseComponent();
            }

            // The chevron and the clear button are alternatives: a clearable field with a
            // selection shows the clear button instead. The chevron is also hidden when Items is
            // empty, even in server mode.
            if (!Disabled && (!Clearable || !HasSelectedItemOrItems) && Items?.Any() == true)
            {
                builder.OpenElement(152, "span");
                builder.AddAttribute(153, "class", "d-flex chevron " + (DropdownOpen ? "chevron-rotate" : ""));
                builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChevronClick));
                // Stopping propagation keeps the outer div's click handler from reopening the
                // dropdown right after the chevron closes it.
                builder.AddEventStopPropagationAttribute(155, "onclick", true);
                builder.AddEventPreventDefaultAttribute(156, "onclick", true);
                builder.AddAttribute(157, ScopeAttribute);

                builder.OpenComponent<MudIcon>(158);
                builder.AddComponentParameter(159, "Icon", "icon-chevron-down");
                builder.AddComponentParameter(160, "Size", Size.Small);
                builder.AddComponentParameter(161, "Class", "pa-0");
                builder.CloseComponent();

                builder.CloseElement();
            }

            // Clearing resets both the single and the multiple selection and then closes the
            // dropdown.
            if (Clearable && HasSelectedItemOrItems && !Disabled)
            {
                builder.OpenComponent<MudIconButton>(162);
                builder.AddComponentParameter(163, "Icon", "icon-x-close");
                builder.AddComponentParameter(164, "Size", Size.Small);
                builder.AddComponentParameter(165, "Class", "pa-0");
                builder.AddComponentParameter(166, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSelection));
                builder.AddComponentParameter(167, "Disabled", Disabled);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderMenuItems(RenderTreeBuilder builder)
        {
            // While a lookup is running, nothing else is rendered in the menu.
            if (_loadingSearchResults)
            {
                builder.OpenComponent<CssLoadingSpinner>(200);
                builder.AddComponentParameter(201, "Size", default(FontSize));
                builder.CloseComponent();
                return;
            }

            // The select-all row toggles: clicking it when everything is selected clears the
            // selection.
            if (ShowSelectAll && MultiSelect)
            {
                builder.OpenComponent<SelectItem>(202);
                builder.AddComponentParameter(203, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectAll));
                builder.AddComponentParameter(204, "Selected", AllItemsSelected);
                builder.AddComponentParameter(205, "GapClass", SelectItemGapClass);
                builder.AddComponentParameter(206, "JustifySpaceBetween", SelectItemJustifySpaceBetween);
                builder.AddComponentParameter(207, "ChildContent", (RenderFragment)(content => content.AddContent(208, SelectAllText)));
                builder.CloseComponent();
            }

            // Offers the typed text as its own row unless a displayed item's text matches it
            // exactly. The comparison is case-sensitive, so "abc" still offers a row when only
            // "ABC" is listed.
            if (AllowCustomValue && DisplayedItems.All(i => ItemToString(i) != InputValue) && !string.IsNullOrWhiteSpace(InputValue))
            {
                builder.OpenComponent<SelectItem>(209);
                builder.AddComponentParameter(210, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectCustomValue(InputValue)));
                builder.AddComponentParameter(211, "GapClass", SelectItemGapClass);
                builder.AddComponentParameter(212, "JustifySpaceBetween", SelectItemJustifySpaceBetween);
                builder.AddComponentParameter(213, "ChildContent", (RenderFragment)(content => content.AddContent(214, InputValue)));
                builder.CloseComponent();
            }

            foreach (var item in DisplayedItems)
            {
                builder.OpenComponent<SelectItem>(215);
                builder.AddComponentParameter(216, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectItem(item)));
                // Reads as (!MultiSelect && equal to SelectedItem) || contained in SelectedItems.
                builder.AddComponentParameter(217, "Selected", !MultiSelect && ItemEquals(SelectedItem, item) || SelectedItems.Contains(item));
                builder.AddComponentParameter(218, "Focused", ItemEquals(_focusedItem, item));
                builder.AddComponentParameter(219, "Disabled", DisabledFunc(item));
                builder.AddComponentParameter(220, "MultiSelect", MultiSelect);
                builder.AddComponentParameter(221, "GapClass", SelectItemGapClass);
                builder.AddComponentParameter(222, "JustifySpaceBetween", SelectItemJustifySpaceBetween);
                builder.AddComponentParameter(223, "ChildContent", (RenderFragment)(content =>
                {
                    if (ChildContent == null)
                    {
                        content.AddContent(224, ItemToString(item));
                    }
                    else
                    {
                        content.AddContent(225, ChildContent(item));
                    }
                }));
                // Keys keep each row's component tied to its item as filtering changes the list.
                // Items must be distinct, because Blazor rejects duplicate keys within one parent.
                builder.SetKey(item);
                builder.CloseComponent();
            }

            // With AllowCustomValue on, an empty list shows no message, since the custom-value row
            // may appear instead.
            if (!DisplayedItems.Any() && !AllowCustomValue)
            {
                builder.OpenElement(226, "p");
                builder.AddAttribute(227, "class", "body-2 text-primary");
                builder.AddAttribute(228, "style", "padding: 9px 10px;");
                builder.AddAttribute(229, ScopeAttribute);
                builder.AddContent(230, Resource.NoResultsFound);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Registers with the form before awaiting interop setup, so the form can validate this
        /// field even while setup is still pending.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            Form?.Add(this);

            _pageScroll = new PageScrollInteropWrapper(Js);

            await _pageScroll.Init();

            // TrySetResult releases any touch handler already waiting on the task.
            _inputLoadedTask.TrySetResult();
        }

        /// <summary>
        /// Keeps the input text in step with a selection pushed in by the parent, but only when the
        /// user is not mid-typing and the selection is single.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            if (SelectedItem != null && !MultiSelect && !_hasTypedSinceLastSelect)
            {
                // Text is copied only when it is meaningful: a ToStringFunc is given or the items
                // are strings. Other types keep whatever text is present.
                if (ToStringFunc != null || typeof(T) == typeof(string))
                {
                    InputValue = ItemToString(SelectedItem);
                }
            }

            // Clears leftover text when the parent removes the selection, unless typed search text
            // is meant to survive.
            if (SelectedItem == null && !_hasTypedSinceLastSelect && !KeepSearchTextOnClose && !MultiSelect)
            {
                InputValue = null;
            }
        }

        /// <summary>
        /// Sets the flag before evaluating errors, so required and length errors start counting and
        /// displaying from this call onward.
        /// </summary>
        public Task<bool> Validate()
        {
            _validateCalled = true;
            return Task.FromResult(!HasValidationErrors);
        }

        public void Dispose()
        {
            Form?.Remove(this);
        }

        public string GetElementId() => _fieldId;

        /// <summary>
        /// Returns early when already open, so repeated focus events do not reset the keyboard
        /// highlight.
        /// </summary>
        private async Task OpenDropdown()
        {
            if (DropdownOpen)
            {
                return;
            }

            DropdownOpen = true;
            InitFocused();
            // Forces a render so the menu appears even when the call did not come from a Blazor
            // event callback.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Focus is moved after opening so arrow keys and typing reach OnKeyDown at once. If the
        /// input was not yet focused, the focus event calls OpenDropdown again, which returns early
        /// because the dropdown is open.
        /// </summary>
        private async Task OpenDropdownAndFocus()
        {
            await OpenDropdown();
            await _htmlInputRef.FocusAsync();
        }

        /// <summary>
        /// The guard stops OnCloseDropdown from running twice when Escape, Tab or a selection
        /// closes a menu that is already closed.
        /// </summary>
        private void CloseDropdown()
        {
            if (!DropdownOpen)
            {
                return;
            }

            DropdownOpen = false;
        }

        /// <summary>
        /// The order of the steps matters: first blank text clears a clearable selection, then
        /// typed text may become a custom value, then KeepSearchTextOnClose may stop the reset.
        /// Only after that is the text restored from the selection.
        /// </summary>
        private void OnCloseDropdown()
        {
            if (Clearable && string.IsNullOrWhiteSpace(InputValue))
            {
                SetSelectedItem(default);
            }

            // In multi-select mode, blank text is not submitted, so closing an empty search does
            // not add an empty entry.
            if (AllowCustomValue && _hasTypedSinceLastSelect && (!MultiSelect || !string.IsNullOrWhiteSpace(InputValue)))
            {
                SelectCustomValue(InputValue);
            }

            // Keeps the typed text and drops a single selection whose text no longer matches. It
            // returns before DropdownClosed is raised.
            if (KeepSearchTextOnClose && _hasTypedSinceLastSelect)
            {
                if (InputValue != ItemToString(SelectedItem))
                {
                    SetSelectedItem(default);
                }

                return;
            }

            // The typing flag is cleared only when there is a selection. Without one it stays set,
            // and OnParametersSetAsync leaves the text alone.
            if (_hasTypedSinceLastSelect && SelectedItem != null)
            {
                _hasTypedSinceLastSelect = false;
            }

            // Multi-select clears the search text on close, while single-select shows the selected
            // item's text (null when there is none).
            InputValue = MultiSelect ? null : ItemToString(SelectedItem);

            // The callback is raised without awaiting it, so close handling continues before the
            // parent has reacted.
            DropdownClosed.InvokeAsync();
        }

        /// <summary>
        /// The parent is notified before the local value changes. The later steps all read the new
        /// InputValue.
        /// </summary>
        private async Task UpdateInputValue(string? value)
        {
            _hasTypedSinceLastSelect = true;

            // With KeepSearchTextOnClose, any keystroke drops the current single selection.
            if (KeepSearchTextOnClose)
            {
                SetSelectedItem(default);
            }

            await InputValueChanged.InvokeAsync(value);
            InputValue = value;

            // Validates on each keystroke in custom-value mode so the length error shows while
            // typing. For example, with a limit of 10, an 11th character closes the dropdown
            // instead of searching.
            if (AllowCustomValue)
            {
                await Validate();
                if (CustomValueMaxLength != null && value?.Length > CustomValueMaxLength)
                {
                    CloseDropdown();
                    return;
                }
            }

            // Typing always reopens the menu unless the length check above returned first.
            await OpenDropdown();

            if (GetServerData != null)
            {
                await GetDataFromServerWithDebounce(value);
            }

            // Resets the highlight to the selected item or the first match after filtering, and
            // again after a lookup, since the visible rows have changed.
            InitFocused();
        }

        /// <summary>
        /// Debounces lookups: each keystroke starts a delay, and only the call whose text is still
        /// current after it proceeds.
        /// </summary>
        private async Task GetDataFromServerWithDebounce(string? value)
        {
            _loadingSearchResults = true;
            await Task.Delay(300);

            // For example, typing "a" then "ab" within 300 ms makes the "a" call find InputValue
            // "ab" and return. The spinner stays on until the "ab" call finishes.
            if (value != InputValue)
            {
                return;
            }

            _serverItems = await GetServerData!(value);
            _loadingSearchResults = false;
            InitFocused();
        }

        /// <summary>
        /// Acts as a toggle, and in single-select mode it does nothing.
        /// </summary>
        private void SelectAll()
        {
            if (!MultiSelect)
            {
                return;
            }

            var allSelected = AllItemsSelected;
            // Selecting all copies Items into a new list rather than sharing the caller's list.
            // Deselecting replaces the selection with an empty list.
            SelectedItems = allSelected ? new() : Items.ToList();
            SelectedItemsChanged.InvokeAsync(SelectedItems);

            // Keeps focus in the input so the user can continue typing or navigating after
            // clicking a menu row.
            _htmlInputRef.FocusAsync();
        }

        /// <summary>
        /// For non-string T, typed text cannot be converted to an item and is ignored.
        /// </summary>
        private void SelectCustomValue(string? value)
        {
            if (typeof(T) == typeof(string))
            {
                SelectItem((T)(object)value!);
            }
        }

        /// <summary>
        /// Public so that outside code can select an item as if it were clicked. Multi-select
        /// toggles membership and keeps the menu open, while single-select sets the value and
        /// closes the menu.
        /// </summary>
        public void SelectItem(T item)
        {
            _hasTypedSinceLastSelect = false;
            if (MultiSelect)
            {
                // Toggles by membership, so clicking an already selected row removes it. The list
                // is changed in place and then passed to the callback.
                if (SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                }
                else
                {
                    SelectedItems.Add(item);
                }

                SelectedItemsChanged.InvokeAsync(SelectedItems);
                _htmlInputRef.FocusAsync();
            }
            else
            {
                SetSelectedItem(item);
                CloseDropdown();
            }
        }

        /// <summary>
        /// Does nothing when the value is unchanged, which avoids redundant callbacks and text
        /// resets. In single-select mode the text is updated at once, before the parent responds.
        /// </summary>
        private void SetSelectedItem(T? value)
        {
            if (ItemEquals(SelectedItem, value))
            {
                return;
            }

            if (!MultiSelect)
            {
                // A null value yields null text, which empties the input.
                InputValue = ItemToString(value);
            }

            SelectedItemChanged.InvokeAsync(value);
        }

        /// <summary>
        /// For single select, deselecting means clearing the selection to default.
        /// </summary>
        private void DeselectItem(T item)
        {
            if (MultiSelect)
            {
                SelectedItems.Remove(item);
                SelectedItemsChanged.InvokeAsync(SelectedItems);
                _htmlInputRef.FocusAsync();
            }
            else
            {
                SetSelectedItem(default);
            }
        }

        /// <summary>
        /// Sets the text to empty rather than null. When the close handler runs next, Clearable is
        /// true and the text is blank, so it requests the default selection again.
        /// </summary>
        private void ClearSelection()
        {
            SetSelectedItem(default);
            SelectedItems.Clear();
            InputValue = string.Empty;
            SelectedItemsChanged.InvokeAsync(SelectedItems);

            CloseDropdown();
        }

        /// <summary>
        /// Server results are only capped, since text filtering would repeat work the server
        /// already did.
        /// </summary>
        private IEnumerable<T> FilterItems(IEnumerable<T> items)
        {
            if (!string.IsNullOrWhiteSpace(InputValue) && Searchable && GetServerData == null)
            {
                // Without a SearchFunc, matching uses each item's display text from ItemToString.
                var searchFunc = SearchFunc ?? ((i, search) => ItemToString(i).MatchesFilter(search));
                items = items.Where(i => searchFunc(i, InputValue!));
            }

            if (MaxDisplayItems != null)
            {
                items = items.Take(MaxDisplayItems.Value);
            }

            return items;
        }

        /// <summary>
        /// Uses the default equality comparer, so reference types without an Equals override
        /// compare by identity. Selection checks and the keyboard highlight depend on this.
        /// </summary>
        private bool ItemEquals(T? first, T? second)
        {
            return EqualityComparer<T>.Default.Equals(first, second);
        }

        /// <summary>
        /// Returns null for null items. This lets callers such as SetSelectedItem(default) empty
        /// the input.
        /// </summary>
        private string? ItemToString(T? item)
        {
            if (item == null)
            {
                return null;
            }

            return ToStringFunc != null ? ToStringFunc(item) : item.ToString();
        }

        /// <summary>
        /// Highlights the current selection if it is still visible, otherwise the first displayed
        /// row, or nothing for an empty list.
        /// </summary>
        private void InitFocused()
        {
            _focusedItem = SelectedItem != null && DisplayedItems.Any(i => ItemEquals(SelectedItem, i)) ? SelectedItem : DisplayedItems.FirstOrDefault();
            _arrowNavigated = false;
        }

        /// <summary>
        /// Returns the first error that applies, checked in this order: over the maximum, not yet
        /// validated, required, then custom-value length.
        /// </summary>
        private string? GetValidationErrors()
        {
            if (IsOverMaximum)
            {
                return MaximumErrorText;
            }

            // Before Validate runs, only the maximum-count error can appear, so an untouched
            // required field starts without a red message.
            if (!_validateCalled)
            {
                return null;
            }

            var requiredMultiInvalid = MultiSelect && !SelectedItems.Any();
            // SelectedItem cannot be null when the custom-value check is reached, because the null
            // case short-circuits earlier. In that check, blank text counts as no value.
            var requiredSingleInvalid = !MultiSelect && (SelectedItem == null || (!AllowDefault && ItemEquals(SelectedItem, default))
                                                         || (AllowCustomValue && string.IsNullOrWhiteSpace(SelectedItem.ToString())));

            if (this.Required && (requiredMultiInvalid || requiredSingleInvalid))
            {
                return Resource.Required;
            }

            // For example, with CustomValueMaxLength 10 and 12 typed characters,
            // Resource.MaxCharacters is formatted with 10.
            if (AllowCustomValue && CustomValueMaxLength != null && (InputValue?.Length > CustomValueMaxLength))
            {
                return string.Format(Resource.MaxCharacters, CustomValueMaxLength.Value);
            }

            return null;
        }

        /// <summary>
        /// Resets the prevent-default flag first, so only keys that were handled suppress the
        /// browser's default action on the next render.
        /// </summary>
        private void OnKeyDown(KeyboardEventArgs e)
        {
            _keypressPreventDefault = false;

            switch (e.Code)
            {
                case "ArrowDown":
                    IList<T> arrowDownList = DisplayedItems.ToList();

                    if (arrowDownList.Any())
                    {
                        // Moves down but stays on the last row. For example, with 3 rows and index
                        // 1 highlighted the new index is min(2, 2) = 2. When the highlighted item
                        // is not listed, IndexOf gives -1, so focus lands on index 0.
                        _focusedItem = arrowDownList[Math.Min(arrowDownList.Count - 1, arrowDownList.IndexOf(_focusedItem!) + 1)];
                        _keypressPreventDefault = true;
                        _arrowNavigated = true;
                    }

                    break;

                case "ArrowUp":
                    IList<T> arrowUpList = DisplayedItems.ToList();

                    if (arrowUpList.Any())
                    {
                        // Moves up but stays on the first row. A highlight missing from the list
                        // gives max(0, -2) = 0.
                        _focusedItem = arrowUpList[Math.Max(0, arrowUpList.IndexOf(_focusedItem!) - 1)];
                        _keypressPreventDefault = true;
                        _arrowNavigated = true;
                    }

                    break;

                case "Enter":
                    // Enter on a row that is already selected submits the form. In practice a
                    // second Enter after choosing an item submits it, provided a Submit handler is
                    // attached.
                    if (Submit.HasDelegate && !MultiSelect
                                           && (ItemEquals(SelectedItem, _focusedItem)
                                               || (AllowCustomValue && InputValue == ItemToString(_focusedItem))))
                    {
                        Submit.InvokeAsync();
                    }

                    // Without arrow navigation, custom-value mode takes the typed text over the
                    // highlighted row. For example, typing "abc" while "abcd" is highlighted
                    // selects "abc".
                    if (AllowCustomValue && (!_arrowNavigated || _focusedItem == null))
                    {
                        SelectCustomValue(InputValue);
                        _keypressPreventDefault = true;
                    }
                    else if (_focusedItem != null)
                    {
                        SelectItem(_focusedItem);
                        _keypressPreventDefault = true;
                    }

                    break;
                case "Backspace":
                    // Backspace in an empty input removes the last chip. Once text exists, it
                    // edits the text normally.
                    if (string.IsNullOrEmpty(InputValue) && SelectedItems.Any())
                    {
                        DeselectItem(SelectedItems.Last());
                    }

                    break;

                // Escape and Tab close the menu. Tab is not prevented, so focus still moves on.
                case "Escape":
                case "Tab":
                    CloseDropdown();
                    break;
            }

            // Renders after every key so the new highlight and the preventDefault flag reach the
            // page.
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Does nothing unless OnFocusElementId is set. Otherwise it waits for initialization
        /// before calling the interop.
        /// </summary>
        private async Task OnFocused()
        {
            if (string.IsNullOrWhiteSpace(OnFocusElementId))
            {
                return;
            }

            await _inputLoadedTask.Task;

            await _pageScroll.FocusElement(OnFocusElementId);
        }

        /// <summary>
        /// Mirrors OnFocused: it waits for initialization, then asks the interop to release focus.
        /// </summary>
        private async Task OnUnfocus()
        {
            if (string.IsNullOrWhiteSpace(OnFocusElementId))
            {
                return;
            }

            await _inputLoadedTask.Task;
            await _pageScroll.UnFocus();
        }

        /// <summary>
        /// Toggling through the property means that closing with the chevron also runs
        /// OnCloseDropdown.
        /// </summary>
        private void ChevronClick() => DropdownOpen = !DropdownOpen;
    }
}
