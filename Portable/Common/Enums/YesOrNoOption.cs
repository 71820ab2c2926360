namespace BriroBex.Portable.Common.Enums;

/// <summary>
/// Unknown, None and NoOption all mean that no answer is set; YES and NO are synonyms of Yes and No.
/// </summary>
public enum YesOrNoOption
{
    Unknown,
    Yes,
    No,
    None = Unknown,
    NoOption = Unknown,
    YES = Yes,
    NO = No
}
