namespace BriroBex.Portable.Common.DataEnums.Tasks;

/// <summary>
/// NoRecurrences, Day, Week and Month are synonyms of Never, Daily, Weekly and Monthly.
/// </summary>
public enum TaskRecurrencePeriod
{
    Never,
    Daily,
    Weekly,
    Monthly,
    NoRecurrences = Never,
    Day = Daily,
    Week = Weekly,
    Month = Monthly
}
