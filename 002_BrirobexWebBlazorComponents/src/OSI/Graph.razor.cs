/*
 * Shows a date-based Syncfusion chart behind a MudBlazor skeleton placeholder, and loads the chart
 * script only after the first render. The first render shows only the skeleton. OnAfterRenderAsync
 * then awaits the script load, sets both gate flags and re-renders, which adds the chart. When the
 * chart raises its Loaded event, the skeleton is removed. The next after-render pass then widens
 * the chart from 90% to 100% once. Each series is cut to the Minimum–Maximum window and drawn as a
 * stacked area or as a line, depending on IsStacked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;
using Blazor.Cropper;
using System.Net.Http;
using System.Web;
using Timer = System.Timers.Timer;
using Microsoft.Win32;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Charts;

namespace Brirobex.WebBlazor.Components.OSI;

public partial class Graph : ComponentBase
{

	/// <summary>
	/// Set together with _scriptsLoaded on the first render, so the two flags change at the same
	/// moment. Together they decide whether the chart subtree exists at all.
	/// </summary>
	bool _loadingCircleRendered = false;
	/// <summary>
	/// Becomes true once, in Loaded. It removes the skeleton and allows the one-time width change
	/// in OnAfterRenderAsync.
	/// </summary>
	bool _fullyLoaded = false;
	/// <summary>
	/// Keeps the width change from 90% to 100% to a single run, so later after-render passes don't
	/// keep calling StateHasChanged.
	/// </summary>
	bool _widthAnimated = false;

	bool _scriptsLoaded = false;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// The skeleton stays until the chart reports Loaded. Between the script load and that
		// event, both the skeleton and the chart are in the tree, and both are sized by Width and
		// Height.
		if (!this._fullyLoaded)
		{
			__builder.OpenComponent<global::MudBlazor.MudSkeleton>(0);
			__builder.AddComponentParameter(1, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(this.Width));
			__builder.AddComponentParameter(2, "Height", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(this.Height));
			__builder.AddComponentParameter(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("transform: none; opacity: 0.2;")));
			__builder.CloseComponent();
		}
		// Both flags are false during the first render, so the chart can only appear after
		// OnAfterRenderAsync has awaited the script load.
		if ((this._loadingCircleRendered) && (_scriptsLoaded))
		{
			__builder.OpenElement(4, "div");
			__builder.AddAttribute(5, "b-4rn55z92gk");
			__builder.AddMarkupContent(6, "<link rel=\"stylesheet\" href=\"_content/Syncfusion.Blazor.Themes/material.css\" b-4rn55z92gk>\r\n        ");
			__builder.OpenComponent<global::Syncfusion.Blazor.Charts.SfChart>(7);
			__builder.AddComponentParameter(8, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(this.Width));
			__builder.AddComponentParameter(9, "Height", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(this.Height));
			__builder.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
				__builder2.OpenComponent<global::Syncfusion.Blazor.Charts.ChartEvents>(11);
				// Hooks the chart's Loaded event to Loaded, which is the only place where
				// _fullyLoaded is set.
				__builder2.AddComponentParameter(12, "Loaded", new global::System.Action<Syncfusion.Blazor.Charts.LoadedEventArgs>(this.Loaded));
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(13, "\r\n            ");
				__builder2.OpenComponent<global::Syncfusion.Blazor.Charts.ChartTooltipSettings>(14);
				__builder2.AddComponentParameter(15, "Enable", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
				// Tooltip behaviour comes from the SharedTooltip and TooltipTemplate parameters.
				// GraphCard sets neither, so its graphs use their default values.
				__builder2.AddComponentParameter(16, "Shared", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.SharedTooltip));
				__builder2.AddComponentParameter(17, "Template", this.TooltipTemplate);
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(18, "\r\n            ");
				__builder2.OpenComponent<global::Syncfusion.Blazor.Charts.ChartPrimaryXAxis>(19);
				// The x axis treats values as dates, labelled day/month/two-digit year. Its bounds
				// are the same Minimum and Maximum that filter each series below.
				__builder2.AddComponentParameter(20, "ValueType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.ValueType>(Syncfusion.Blazor.Charts.ValueType.DateTime));
				__builder2.AddComponentParameter(21, "LabelFormat", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("dd/MM/yy")));
				__builder2.AddComponentParameter(22, "Minimum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(this.Minimum));
				__builder2.AddComponentParameter(23, "Maximum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(this.Maximum));
				__builder2.AddComponentParameter(24, "IntervalType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.IntervalType>(Syncfusion.Blazor.Charts.IntervalType.Auto));
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(25, "\r\n            ");
				__builder2.OpenComponent<global::Syncfusion.Blazor.Charts.ChartLegendSettings>(26);
				__builder2.AddComponentParameter(27, "EnableHighlight", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
				__builder2.AddComponentParameter(28, "Visible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
				__builder2.AddComponentParameter(29, "Position", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<LegendPosition>(LegendPosition.Top));
				__builder2.AddComponentParameter(30, "Reverse", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.LegendReverse));
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(31, "\r\n            ");
				__builder2.OpenComponent<global::Syncfusion.Blazor.Charts.ChartSeriesCollection>(32);
				__builder2.AddAttribute(33, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {

					// Adds one chart series per entry, in list order. SeriesList must be non-null
					// whenever the chart branch renders, because it is enumerated directly.
					foreach (var series in this.SeriesList)
					{
						// IsStacked applies to every series, so one chart never mixes stacked
						// areas and lines.
						if (IsStacked)
						{
							__builder3.OpenComponent<global::Syncfusion.Blazor.Charts.ChartSeries>(34);
							// Keeps only points whose Date falls within Minimum and Maximum, both
							// ends included. For example, with a window from day 1 to day 10,
							// points on day 1 and day 10 are kept and a point on day 11 is
							// dropped. The filter runs again on every render.
							__builder3.AddComponentParameter(35, "DataSource", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<object>>(series.DataSource.Where(d => Minimum <= d.Date && d.Date <= Maximum).ToList()));
							__builder3.AddComponentParameter(36, "Name", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(series.Name));
							// The chart reads each point's x and y values from the properties
							// named "Date" and "Value", so the point type must expose properties
							// with those names.
							__builder3.AddComponentParameter(37, "XName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("Date")));
							__builder3.AddComponentParameter(38, "YName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("Value")));
							// Stacked areas are filled at 0.2 opacity. The 2-wide border in the
							// series colour, set further down, is what makes each band's edge
							// visible.
							__builder3.AddComponentParameter(39, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.ChartSeriesType>(Syncfusion.Blazor.Charts.ChartSeriesType.StackingArea));
							__builder3.AddComponentParameter(40, "Fill", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(series.Color));
							__builder3.AddComponentParameter(41, "Opacity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(0.2D));
							__builder3.AddComponentParameter(42, "LegendShape", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.LegendShape>(Syncfusion.Blazor.Charts.LegendShape.Circle));
							__builder3.AddAttribute(43, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {

								// Markers are 3 by 3 filled circles, added only when ShowPoints is
								// true. The line branch uses the same settings.
								if (this.ShowPoints)
								{
									__builder4.OpenComponent<global::Syncfusion.Blazor.Charts.ChartMarker>(44);
									__builder4.AddComponentParameter(45, "IsFilled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
									__builder4.AddComponentParameter(46, "Visible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
									__builder4.AddComponentParameter(47, "Height", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(3d));
									__builder4.AddComponentParameter(48, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(3d));
									__builder4.AddComponentParameter(49, "Shape", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.ChartShape>(Syncfusion.Blazor.Charts.ChartShape.Circle));
									__builder4.CloseComponent();
								}

								// Only stacked series get a border; line series set their stroke
								// through Width instead.
								__builder4.OpenComponent<global::Syncfusion.Blazor.Charts.ChartSeriesBorder>(50);
								__builder4.AddComponentParameter(51, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(2d));
								__builder4.AddComponentParameter(52, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(series.Color));
								__builder4.CloseComponent();
							}
							));
							__builder3.CloseComponent();
						}
						else
						{
							// Line series use the series colour at full opacity with a stroke
							// width of 2.
							__builder3.OpenComponent<global::Syncfusion.Blazor.Charts.ChartSeries>(53);
							__builder3.AddComponentParameter(54, "DataSource", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<object>>(series.DataSource.Where(d => Minimum <= d.Date && d.Date <= Maximum).ToList()));
							__builder3.AddComponentParameter(55, "Name", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(series.Name));
							__builder3.AddComponentParameter(56, "XName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("Date")));
							__builder3.AddComponentParameter(57, "YName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(("Value")));
							__builder3.AddComponentParameter(58, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.ChartSeriesType>(Syncfusion.Blazor.Charts.ChartSeriesType.Line));
							__builder3.AddComponentParameter(59, "Fill", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(series.Color));
							__builder3.AddComponentParameter(60, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(2d));
							__builder3.AddComponentParameter(61, "Opacity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(1d));
							__builder3.AddComponentParameter(62, "LegendShape", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.LegendShape>(Syncfusion.Blazor.Charts.LegendShape.Circle));
							__builder3.AddAttribute(63, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {

								if (this.ShowPoints)
								{
									__builder4.OpenComponent<global::Syncfusion.Blazor.Charts.ChartMarker>(64);
									__builder4.AddComponentParameter(65, "IsFilled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
									__builder4.AddComponentParameter(66, "Visible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
									__builder4.AddComponentParameter(67, "Height", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(3d));
									__builder4.AddComponentParameter(68, "Width", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(3d));
									__builder4.AddComponentParameter(69, "Shape", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Charts.ChartShape>(Syncfusion.Blazor.Charts.ChartShape.Circle));
									__builder4.CloseComponent();
								}


							}
							));
							__builder3.CloseComponent();
						}
					}

				}
				));
				__builder2.CloseComponent();
			}
			));
			__builder.CloseComponent();
			__builder.CloseElement();
		}
	}


	/// <summary>
	/// Series shown in the chart. It has no default, so the parent must supply it.
	/// </summary>
	[Parameter] public List<Series> SeriesList { get; set; }
	[Parameter] public bool IsStacked { get; set; }

	/// <summary>
	/// Both values bound the axis and also filter the data points. If they are left unset, both are
	/// DateTime's default value.
	/// </summary>
	[Parameter] public DateTime Minimum { get; set; }
	[Parameter] public DateTime Maximum { get; set; }

	[Parameter] public bool ShowPoints { get; set; }

	/// <summary>
	/// Height defaults to "300px" and is shared by the skeleton and the chart.
	/// </summary>
	[Parameter] public string Height { get; set; } = "300px";
	[Parameter] public RenderFragment<object> TooltipTemplate { get; set; }
	[Parameter] public bool SharedTooltip { get; set; }
	[Parameter] public bool LegendReverse { get; set; }



	/// <summary>
	/// Width is private and not a parameter. It starts at 90% and switches to 100% once the chart
	/// has loaded, giving the widening effect.
	/// </summary>
	string Width { get; set; } = "90%";

	/// <summary>
	/// Runs the load sequence. On the first render it awaits the script, raises the gate flags and
	/// re-renders. In a later pass, after Loaded, it widens the chart once.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			// Awaited before the flags are set, so the chart components never render before this
			// call completes.
			await JsScriptLoader.LoadScript(JsRuntime, "_content/Syncfusion.Blazor.Core/scripts/syncfusion-blazor.min.js");

			_scriptsLoaded = true;
			this._loadingCircleRendered = true;
			// Re-renders so that the chart subtree is added now that both gate flags are true.
			await InvokeAsync(StateHasChanged);
		};


		// Only true in the pass after Loaded has re-rendered. The _widthAnimated check stops any
		// further StateHasChanged loops.
		if (_fullyLoaded && !_widthAnimated)
		{
			Width = "100%";
			_widthAnimated = true;
			await InvokeAsync(StateHasChanged);
		}

	}

	/// <summary>
	/// Handles the chart's Loaded event. It records that the chart has finished loading and
	/// re-renders to remove the skeleton.
	/// </summary>
	private void Loaded(LoadedEventArgs obj)
	{
		// The event may fire more than once. Only the first call changes state and triggers a
		// render.
		if (_fullyLoaded) return;
		_fullyLoaded = true;
		StateHasChanged();
	}

	/// <summary>
	/// Supplied by dependency injection and used only to load the chart script.
	/// </summary>
	[Inject] private IJSRuntime JsRuntime { get; set; }

	/// <summary>
	/// A named, coloured series of dated points, shared with GraphCard and InfoCard.
	/// </summary>
	public class Series
	{
		public string Name { get; set; }
		public string Color { get; set; }
		/// <summary>
		/// Starts as an empty list, so the date filter in the render has something to enumerate
		/// when no data has been assigned.
		/// </summary>
		public IEnumerable<DataPoint> DataSource { get; set; } = new List<DataPoint>();
	}
}
