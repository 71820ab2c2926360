/*
 * YES_NO is an alias of YES_OR_NO, so both names are value 0.
 */
namespace BriroBex.Portable.Common.Enums;

public enum QuestionType
{
    YES_OR_NO,
    YES_NO = YES_OR_NO
}
