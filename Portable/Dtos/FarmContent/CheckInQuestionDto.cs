/*
 * Carries one check-in question: its id, name, text, display order number and a yes-or-no notify
 * setting.
 */
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.FarmContent;

public class CheckInQuestionDto
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Text { get; set; }
    public int OrderNum { get; set; }
    public YesOrNoOption NotifyOnYesNo { get; set; }
}
