namespace Brirobex.WebBlazor.Components.Dialogs;

using System;
using System.Threading.Tasks;
using Buttons;
using Enums;
using InteropWrappers;
using Inputs.Pickers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos;
using Portable.Dtos.Reports;
using Services.Property;
using Text;
using BriroBex.Portable.Common.Enums;
using Resources;

/// <summary>
///     The download report dialog.
/// </summary>
public partial class DownloadReportDialog
{
    #region Parameters

    /// <summary>
    ///     Gets or sets a value indicating whether is visible.
    /// </summary>
    [Parameter]
    public bool IsVisible { get; set; }
    
    /// <summary>
    ///     Gets or sets the is visible change.
    /// </summary>
    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }
    
    /// <summary>
    ///     Gets or sets the company id.
    /// </summary>
    [Parameter]
    public long CompanyId { get; set; }
    
    /// <summary>
    ///     Gets or sets the property id.
    /// </summary>
    [Parameter]
    public long PropertyId { get; set; }
    
    /// <summary>
    ///     Gets or sets the for context name.
    /// </summary>
    [Parameter]
    public string ForContextName { get; set; }
    
    /// <summary>
    ///     Gets or sets the type.
    /// </summary>
    [Parameter]
    public ReportType ReportType { get; set; }
    
    /// <summary>
    ///     Gets or sets the report level.
    /// </summary>
    [Parameter]
    public ReportLevel ReportLevel { get; set; }
    
    /// <summary>
    /// Drops the last character of the enum name, so a value such as "Risks" shows as "Risk" in the
    /// title; a one-letter name would leave an empty string.
    /// </summary>
    private string DialogReportType => ReportType.ToString().Remove(ReportType.ToString().Length - 1, 1);
    
    #endregion
    
    #region Services

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IReportService ReportService { get; set; }

    [Inject]
    private IJSRuntime Js { get; set; }
    
    #endregion

    #region Ctor
    public DownloadReportDialog()
    {
        _isLoading = true;
        
        // Defaults to the last month up to the final second of today; both ends are local times
        // because the picker works in local time.
        _dateRange = new DateRange(DateTime.Today.AddMonths(-1).ToLocalTime(), DateTime.Today.AddDayMinusSecond().ToLocalTime());
        _yesOrNoOption = YesOrNoOption.No;
    }
    #endregion

    #region Private

    private FileDto _report;
    
    private bool _isLoading;
    
    private bool _isDownloading;
    
    private DownloadFileWrapper _downloadInterop;
    
    private DateRange _dateRange;
    
    private YesOrNoOption _yesOrNoOption;
    
    /// <summary>
    ///     On initialized async.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        _isLoading = true;
        // The download wrapper is created once here; the dialog reports itself as loading until it
        // is ready.
        _downloadInterop = await DownloadFileWrapper.CreateInstance(Js);
        _isLoading = false;
    }

    /// <summary>
    ///     Gets the report.
    /// </summary>
    private async Task GetReport()
    {
        _isDownloading = true;

        // The end date is pushed to its last second so that the whole selected day is included,
        // and the same range is sent in both UTC and local form.
        var paramsSet = new ReportFilterDto()
        {
            DateFromUtc = _dateRange.Start.GetValueOrDefault().ToUniversalTime(),
            DateToUtc = _dateRange.End.GetValueOrDefault().AddDayMinusSecond().ToUniversalTime(),
            DateFromLocal = _dateRange.Start.GetValueOrDefault(),
            DateToLocal = _dateRange.End.GetValueOrDefault().AddDayMinusSecond(),
            ReportType = new [] { ReportType },
            ExportFileTypes = new [] { ExportFileType.Excel },
            IsFromFeaturePage = true,
            IncludePhotos = _yesOrNoOption == YesOrNoOption.Yes
        };
        
        // Company level filters by company id only; any other level sends just the single property
        // id.
        if (ReportLevel == ReportLevel.Company)
            paramsSet.CompanyId = CompanyId;
        else
            paramsSet.SelectedPropertyIds = new [] { PropertyId };

        _report = await ReportService.GetReportsForFilter(paramsSet);
        
        // A null result skips the browser download, yet the dialog still closes and the success
        // message is still shown.
        if (_report is not null)
            await _downloadInterop.DownloadAs(_report.FileName, _report.Bytes);

        _isDownloading = false;
        // The local value is changed and IsVisibleChanged is raised, so the parent's bound value
        // follows it.
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
        
        Snackbar.Add(Resource.Downloaded, Severity.Success);
    }

    #endregion
}
