/*
 * Represents one kiosk check-in question together with its chosen yes/no answer, display order and
 * notification setting.
 */
using BriroBex.Portable.Common.Enums;

namespace Brirobex.WebBlazor.Components.Models.Kiosk;

public class QuestionAnswerModel
{
    public long QuestionId { get; set; }
    public YesOrNoOption SelectedOption { get; set; }
    public string? Name { get; set; }
    public string? Text { get; set; }
    public int OrderNum { get; set; }
    public YesOrNoOption NotifyOnYesNo { get; set; }

    public bool PreviousAnswerWasNotifiable { get; set; }
    /// <summary>
    /// For example, NotifyOnYesNo Yes with SelectedOption Yes gives true, while SelectedOption No
    /// gives false.
    /// </summary>
    public bool IsSelectedOptionNotifiable => NotifyOnYesNo == SelectedOption;
}
