/*
 * Lets the user pick a PDF or CSV task report, optionally with photos, and downloads it. The
 * JavaScript download wrapper is created in OnInitializedAsync, and GetReport relies on it, so a
 * download only works after initialization completes. GetReport turns the bound TasksFilterModel
 * into a report request and sends it through IReportService. It hands any returned file to the
 * wrapper and then hides the dialog. The DownloadType setter keeps the photo choice at No while
 * CSV is selected.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Property;
using Portable.Dtos;
using Portable.Dtos.Tasks;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class DownloadTaskReportDialog
{
    [Parameter] public bool                            IsVisible        { get; set; }
    [Parameter] public EventCallback<bool>             IsVisibleChanged { get; set; }
    [Parameter] public TasksFilterModel                TasksFilterModel { get; set; }
    /// <summary>
    /// Starts true so the dialog shows as loading from its first render until the download wrapper
    /// exists.
    /// </summary>
    private           bool                             _isLoading = true;
    private           bool                             _isDownloading;
    private           FileDto?                         _report;
    private           ReportDownloadType               _downloadType  = ReportDownloadType.Pdf;
    private           YesOrNoOption                    _yesOrNoOption = YesOrNoOption.No;
    private           DownloadFileWrapper?             _downloadInterop;
    [Inject] private  ISnackbar?                       Snackbar             { get; set; }
    [Inject] private  IReportService?                  ReportService        { get; set; }
    [Inject] private  IJSRuntime?                      Js                   { get; set; }

    /// <summary>
    /// Paired with the DownloadType setter: the photo option is disabled exactly when CSV is
    /// chosen, and by then the setter has already forced it to No.
    /// </summary>
    private bool IsIncludePhotosOptionDisabled => _downloadType == ReportDownloadType.Csv;

    private ReportDownloadType DownloadType
    {
        get => _downloadType;
        set
        {
            _downloadType = value;

            if (_downloadType == ReportDownloadType.Csv)
            {
                _yesOrNoOption = YesOrNoOption.No; // set include photos value to no whenever csv is selected
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        _isLoading = true;
        _downloadInterop = await DownloadFileWrapper.CreateInstance(Js!);
        _isLoading       = false;
    }

    private async Task GetReport()
    {
        _isDownloading = true;

        // Skip is reset to 0 and Take cleared to null, so the report does not reuse the list's
        // paging offset.
        var tasksFilterDto = TasksFilterModel.ToDto();
        tasksFilterDto.Skip = 0;
        tasksFilterDto.Take = null;
        
        // Time and zone come from the local clock of the process running the component;
        // IncludePhotos can only be Yes with PDF, because choosing CSV resets it.
        _report = await ReportService!.GetTasksReport(new GetTaskReportDto
        {
            TasksFilter       = tasksFilterDto,
            ReportingDateTime = DateTime.Now,
            IsRequestingCsv   = _downloadType == ReportDownloadType.Csv,
            TimeZone          = TimeZoneInfo.Local.Id,
            IncludePhotos     = _yesOrNoOption == YesOrNoOption.Yes
        });

        // With no report returned, nothing is downloaded and no success message shows; the
        // dialog still closes.
        if (_report is not null)
        {
            await _downloadInterop!.DownloadAs(_report.FileName, _report.Bytes);
            Snackbar!.Add(Resource.Downloaded, Severity.Success);
        }

        _isDownloading = false;
        IsVisible      = false;
    }
}
