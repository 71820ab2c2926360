/*
 * Pairs one answer text with an unsigned count, which cannot be negative.
 */
namespace Portable.Dtos.OsiCompanies;

public class AnswerCountDto
{
    public string Answer { get; set; }
    public uint Count { get; set; }
}
