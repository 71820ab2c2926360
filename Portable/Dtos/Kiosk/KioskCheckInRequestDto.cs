/*
 * Carries a kiosk check-in: the user and phone number, the chosen job, the answers, comments and a
 * count of other visitors.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Kiosk;

public class KioskCheckInRequestDto
{
    public long UserId { get; set; }
    public string PhoneNumber { get; set; }
    public JobDto SelectedJob { get; set; }
    public List<CheckInAnswerDto> CheckInAnswers { get; set; }
    public string Comments { get; set; }
    public int NumOfOtherVisitors { get; set; }
}
