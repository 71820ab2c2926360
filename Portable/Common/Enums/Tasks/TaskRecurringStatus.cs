/*
 * Task repeat states: DoesNotRepeat is 0 and the default; Repeats is 1.
 */
namespace BriroBex.Portable.Common.Enums.Tasks;

public enum TaskRecurringStatus
{
    DoesNotRepeat,
    Repeats
}
