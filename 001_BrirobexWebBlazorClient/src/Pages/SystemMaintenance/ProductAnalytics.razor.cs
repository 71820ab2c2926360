/*
 * Shows system-wide analytics counts and lets the user download user and system analytics as CSV
 * files. On initialization it fetches the stats, creates a JS download wrapper, and only then sets
 * the loaded flag. The metric dictionaries read from the fetched stats. Each download method sets
 * its own busy flag, fetches a file, hands the file's name and bytes to the wrapper, and clears
 * the flag.
 */
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.CompanyDashboard;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Portable.Dtos.CompanyDashboard;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/system-maintenance/analytics")]
public partial class ProductAnalytics
{
    [Inject]
    private IJSRuntime Js { get; set; }
    [Inject]
    private ISystemMaintenanceService SystemMaintenanceService { get; set; }

	private AnalyticsStatsDto _analytics;
	private bool _loaded;

	/// <summary>
	/// Created once during initialization and shared by both download methods; it stays null until
	/// then.
	/// </summary>
	private DownloadFileWrapper _downloadInterop;
	private bool _downloadingUserAnalytics;
	private bool _downloadingSystemAnalytics;

	/// <summary>
	/// Rebuilt from _analytics on every read, so reading it before the stats are fetched would
	/// throw a NullReferenceException.
	/// </summary>
	private Dictionary<string, NumericValueDto> UserMetrics => new ()
	{
		{ "Users", new NumericValueDto() { Number = _analytics.TotalNumberOfUsers } },
	};

	private Dictionary<string, NumericValueDto> PropertyMetrics => new ()
	{
		{ "Properties", new NumericValueDto() { Number = _analytics.TotalNumberOfFarms } },
	};

	private Dictionary<string, NumericValueDto> CompanyMetrics => new()
	{
		{ "Companies", new NumericValueDto { Number = _analytics.TotalNumberOfCompanies } },
		{ "Company Admins", new NumericValueDto { Number = _analytics.TotalNumberOfCompanyAdmins } }
	};

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();

		_analytics = await SystemMaintenanceService.GetAnalyticsStats();
		_downloadInterop = await DownloadFileWrapper.CreateInstance(Js);

		// Set only after both awaits finish, so a true value means _analytics and _downloadInterop
		// are both ready.
		_loaded = true;
	}

	private async Task DownloadUserAnalytics()
	{
		_downloadingUserAnalytics = true;

		var file = await SystemMaintenanceService.GetUserAnalyticsCsv();

		// A null file skips the download, but the busy flag below is still cleared.
		if (file != null)
		{
			await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
		}

		_downloadingUserAnalytics = false;
	}

	private async Task DownloadSystemAnalytics()
	{
		_downloadingSystemAnalytics = true;

		var file = await SystemMaintenanceService.GetSystemAnalyticsCsv();

		if (file != null)
		{
			await _downloadInterop.DownloadAs(file.FileName, file.Bytes);
		}

		_downloadingSystemAnalytics = false;
	}
}
