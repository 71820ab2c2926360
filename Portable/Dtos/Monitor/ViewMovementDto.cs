/*
 * Shapes one movement for viewing: its id, date, optional deletion time, source and destination,
 * notes, question answers, and a list of earlier edits.
 */
using System;
using System.Collections.Generic;

namespace Portable.Dtos.Monitor;

public class ViewMovementDto
{
    public long Id { get; set; }
    public DateTime MovementDateUtc { get; set; }
    public DateTime? DeletedUtc { get; set; }
    public MovementPropertyDto Source { get; set; }
    public MovementPropertyDto Destination { get; set; }
    public string Notes { get; set; }
    /// <summary>
    /// Each key maps to a list, so one question can carry several answers.
    /// </summary>
    public Dictionary<string, List<string>> CustomerQuestionAnswers { get; set; }
    public List<ViewMovementEditHistoryDto> EditHistory { get; set; }
}
