/*
 * Holds the editable, readable and creatable state of a task, along with its recurring schedule.
 * TaskModel starts as a submitted task whose reporter, assignees, images, files, checklists and
 * linked incidents are all empty, so views can bind to them without null checks.
 * TaskRecurringScheduleModel either keeps its defaults or loads a schedule DTO, converting UTC
 * times to local time. NextOccurrencesUtc converts those times back to UTC before asking
 * RecurringTaskUtils for upcoming dates.
 */
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Properties.Files;
using BriroBex.Portable.Common.DataEnums.Tasks;
using BriroBex.Portable.Common.Enums.Tasks;
using BriroBex.Portable.Common.Models;
using BriroBex.Portable.Common.Models.Tasks;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Tasks;
using Task = System.Threading.Tasks.Task;
using TaskStatus = BriroBex.Portable.Common.Enums.Tasks.TaskStatus;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

public class TaskModel : IEditableTask, IReadableTask, ICreatableTask
{
    public long Id { get; set; }
    public string? PropertyName => Property?.Name;
    public string? Title { get; set; }
    public string? Description { get; set; }
    public TaskStatus Status { get; set; } = TaskStatus.Submitted;
    /// <summary>
    /// This is the text form of Status. A string that does not parse as a TaskStatus name or number
    /// is ignored and Status keeps its value; for example, setting "Foo" leaves Status at
    /// Submitted.
    /// </summary>
    public string StatusString { get => Status.ToString();
        set
        {
            if (Enum.TryParse<TaskStatus>(value, out var status)) Status = status;
        }
    }
    public UserProfileModel Reporter { get; set; } = new UserProfileModel();
    public List<UserProfileModel> Assignees { get; set; } = new List<UserProfileModel>();
    public PropertyTextDto? Property { get; set; }
    public LocationDto? Location { get; set; }
    public DateTime? DueDateUtc { get; set; }
    public DateTime CreatedUtc { get; set; }
    public ImageList Images { get; set; } = new ImageList();
    public TrackedCollection<FileModel> Files { get; set; } = new TrackedCollection<FileModel>();
    public long? CompanyId { get; set; }
    public string? CompanyName { get; set; }
    public string Color { get; set; } = "#00A8E1";
    public bool HasPropertyField { get; set; } = true;
    public bool HasDueDateField { get; set; } = true;
    public bool HasLocationField { get; set; } = true;
    public bool HasColorField { get; set; } = true;
    public bool HasVisibilityField { get; set; } = true;
    public TaskVisibility Visibility { get; set; } = TaskVisibility.CompaniesAndActiveProperties;
    public List<ChecklistModel> Checklists { get; set; } = new List<ChecklistModel>();
    /// <summary>
    /// FollowUpActions is a single checklist kept apart from Checklists, and it starts empty.
    /// </summary>
    public ChecklistModel FollowUpActions { get; set; } = new ChecklistModel();
    public long? TemplateId { get; set; }
    public string? TemplateName { get; set; }
    public long? ConvertedCheckboxId { get; set; }
    public TaskConversionActionType ActionType { get; set; }
    public bool IsVisibilityEditable { get; set; } = true;
    public long? PropertyId { get; set; }
    public List<LinkedIncidentModel> LinkedIncidents { get; set; } = new();
    public string? LinkedRiskUrl { get; set; }
    public bool CanAccessLinkedRisk { get; set; }
    public bool CanDelete { get; set; }
    /// <summary>
    /// The schedule starts from the parameterless constructor, so HasSchedule stays false until a
    /// schedule is built from a DTO.
    /// </summary>
    public TaskRecurringScheduleModel RecurringSchedule { get; set; } = new TaskRecurringScheduleModel();
}

public class TaskRecurringScheduleModel
{
    /// <summary>
    /// These defaults describe a monthly schedule that starts today and ends one month later.
    /// DateTime.Today is read at construction. The end stays disabled, so HasRecurringEnd is false.
    /// </summary>
    public TaskRecurrencePeriod Period { get; set; } = TaskRecurrencePeriod.Month;
    public int PeriodMultiplier { get; set; } = 1;
    public DateTime StartDate { get; set; } = DateTime.Today;
    public DateTime? EndDate { get; set; } = DateTime.Today.AddMonths(1);
    public TaskRecurringEndTimeStatus EndTimeStatus { get; set; } = TaskRecurringEndTimeStatus.Disabled;
    public bool HasSchedule { get; set; }
    public TaskRecurrencePeriod DueDatePeriod { get; set; }
    public int DueInXDate { get; set; }
    public bool HasRecurringEnd => EndTimeStatus == TaskRecurringEndTimeStatus.Enabled;

    public TaskRecurringScheduleModel()
    {
    }

    /// <summary>
    /// A task without a schedule (null) keeps the defaults with HasSchedule false. The UTC dates
    /// are shown in local time, and an end date turns the end on.
    /// </summary>
    public TaskRecurringScheduleModel(TaskRecurringScheduleDto dto)
    {
        if (dto is null)
        {
            return;
        }

        HasSchedule = true;
        Period = dto.Period;
        PeriodMultiplier = dto.PeriodMultiplier;
        DueDatePeriod = dto.DueDatePeriod;
        DueInXDate = dto.DueInXDate;
        // ToLocalTime converts using TimeZoneInfo.Local; for example, 09:00 UTC becomes 11:00 in a
        // UTC+2 zone.
        StartDate = dto.StartUtc.ToLocalTime();
        // Without EndUtc, the default EndDate stays in place but EndTimeStatus stays Disabled, so
        // the end is ignored.
        if (dto.EndUtc.HasValue)
        {
            EndDate = dto.EndUtc.Value.ToLocalTime();
            EndTimeStatus = TaskRecurringEndTimeStatus.Enabled;
        }
    }

    /// <summary>
    /// Start and end are converted from local time back to UTC, with DateTime.UtcNow passed as the
    /// current time. The end is passed only when HasRecurringEnd is true and is null otherwise.
    /// </summary>
    public IEnumerable<DateTime> NextOccurrencesUtc()
    {
        return RecurringTaskUtils.NextOccurrencesUtc(Period, PeriodMultiplier, DateTime.UtcNow, StartDate.ToUniversalTime(), HasRecurringEnd ? EndDate?.ToUniversalTime() : null, null, 4);
    }
}
