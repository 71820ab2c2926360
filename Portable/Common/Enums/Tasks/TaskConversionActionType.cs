/*
 * Conversion action kinds: Task is 0 and Risk is 1.
 */
namespace BriroBex.Portable.Common.Enums.Tasks;

public enum TaskConversionActionType
{
    Task,
    Risk
}
