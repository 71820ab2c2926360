/*
 * Form question kinds: Multiple is 0 and MultiSelect is 1.
 */
namespace BriroBex.Portable.Common.Enums;

public enum FormQuestionType
{
    Multiple,
    MultiSelect
}
