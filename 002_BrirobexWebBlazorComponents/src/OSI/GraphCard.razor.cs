/*
 * Shows a card with a title, a Graph for the given series and date window, and a row of InfoCards,
 * one per series. The title, series, stacking and date bounds pass straight into Graph. Whether
 * Graph shows point markers is not a parameter; it is computed from the width of the date window.
 * Each InfoCard receives its own series, the CountType, and the window's start and end.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Services;
using Blazor.Cropper;
using System.Net.Http;
using System.Web;
using Timer = System.Timers.Timer;
using Microsoft.Win32;
using MudBlazor;
using System;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.OSI;

public partial class GraphCard : ComponentBase
{
	
	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<global::Brirobex.WebBlazor.Components.Buttons.ButtonCard>(0);
		__builder.AddComponentParameter(1, "Class", "mb-8");
		__builder.AddAttribute(2, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
			__builder2.OpenElement(3, "div");
			__builder2.AddAttribute(4, "class", "ma-4");
			__builder2.AddAttribute(5, "b-ce4w3zscy7");
			__builder2.OpenComponent<global::MudBlazor.MudText>(6);
			__builder2.AddComponentParameter(7, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h6));
			__builder2.AddAttribute(8, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
				__builder3.AddContent(9, 
	Title
	);
			}
			));
			__builder2.CloseComponent();
			// The two branches place Graph at different sequence numbers. When ShowPoints flips,
			// Blazor treats it as a different component, discards the old Graph and creates a new
			// one, so the skeleton and script-load sequence run again.
			if (!ShowPoints)
			{
				__builder2.OpenComponent<global::Brirobex.WebBlazor.Components.OSI.Graph>(10);
				__builder2.AddComponentParameter(11, "SeriesList", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Brirobex.WebBlazor.Components.OSI.Graph.Series>>(SeriesList));
				__builder2.AddComponentParameter(12, "IsStacked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsStacked));
				__builder2.AddComponentParameter(13, "Minimum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Minimum));
				__builder2.AddComponentParameter(14, "Maximum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Maximum));
				// Only these five parameters are passed, so Graph uses its own Height ("300px")
				// and default tooltip and legend settings.
				__builder2.AddComponentParameter(15, "ShowPoints", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
				__builder2.CloseComponent();
			}
			else if (ShowPoints)
			{
				__builder2.OpenComponent<global::Brirobex.WebBlazor.Components.OSI.Graph>(16);
				__builder2.AddComponentParameter(17, "SeriesList", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Brirobex.WebBlazor.Components.OSI.Graph.Series>>(SeriesList));
				__builder2.AddComponentParameter(18, "IsStacked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsStacked));
				__builder2.AddComponentParameter(19, "Minimum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Minimum));
				__builder2.AddComponentParameter(20, "Maximum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Maximum));
				__builder2.AddComponentParameter(21, "ShowPoints", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
				__builder2.CloseComponent();
			}
			__builder2.CloseElement();
			__builder2.AddMarkupContent(22, "\r\n\r\n    ");
			__builder2.OpenElement(23, "div");
			__builder2.AddAttribute(24, "class", "d-flex flex-wrap");
			__builder2.AddAttribute(25, "b-ce4w3zscy7");
			// Adds one InfoCard per series, in the same order as the chart series, wrapped in a
			// flex row.
			foreach (var series in SeriesList)
			{
				__builder2.OpenComponent<global::Brirobex.WebBlazor.Components.OSI.InfoCard>(26);
				__builder2.AddComponentParameter(27, "Series", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebBlazor.Components.OSI.Graph.Series>(series));
				__builder2.AddComponentParameter(28, "CountType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brirobex.WebBlazor.Components.OSI.InfoCard.CountTypeEnum>(CountType));
				// The period passed to each InfoCard is the same Minimum and Maximum window that
				// the chart filters on.
				__builder2.AddComponentParameter(29, "PeriodStateDate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Minimum));
				__builder2.AddComponentParameter(30, "PeriodEndDate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Maximum));
				__builder2.AddComponentParameter(31, "Class", "ma-2");
				__builder2.CloseComponent();
			}
			__builder2.CloseElement();
		}
		));
		__builder.CloseComponent();
	}
	[Parameter] public string Title { get; set; }
	/// <summary>
	/// Defaults to an empty list, so both this card's loop and Graph's loop can enumerate it when
	/// the parent supplies nothing.
	/// </summary>
	[Parameter] public List<Graph.Series> SeriesList { get; set; } = new();
	
	[Parameter] public bool IsStacked { get; set; }

	[Parameter] public InfoCard.CountTypeEnum CountType { get; set; }

	[Parameter] public DateTime Minimum { get; set; }
	[Parameter] public DateTime Maximum { get; set; }

	/// <summary>
	/// Computed on every render from the date window and passed to Graph as a fixed true or false.
	/// </summary>
	bool ShowPoints
	{
		get
		{
			// Compares whole days only. A span of 14 days and 23 hours gives Days = 14, so markers
			// are shown; exactly 15 days gives false. If Maximum is before Minimum, Days is
			// negative, so the result is true.
			return ((Maximum - Minimum).Days < 15);
		}
	}
}
