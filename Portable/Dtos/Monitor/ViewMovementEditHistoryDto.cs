/*
 * Holds one earlier state of a movement, with its date, optional deletion time, places and
 * answers, plus who edited it and when.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class ViewMovementEditHistoryDto
{
    public DateTime MovementDateUtc { get; set; }
    public DateTime? DeletedUtc { get; set; }
    public MovementPropertyDto Source { get; set; }
    public MovementPropertyDto Destination { get; set; }
    public Dictionary<string, List<string>> CustomerQuestionAnswers { get; set; }
    public string EditedBy { get; set; }
    public DateTime EditedTimeUtc { get; set; }
}
