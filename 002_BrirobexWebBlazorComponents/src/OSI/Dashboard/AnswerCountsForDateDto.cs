/*
 * A date, an answer's text and its unsigned count, as an IDateDto.
 */
using Portable.Dtos;

namespace Brirobex.WebBlazor.Components.OSI.Dashboard;

public class AnswerCountsForDateDto : IDateDto
{
    public DateTime Date { get; set; }
    public string? Answer { get; set; }
    public uint Count { get; set; }
}
