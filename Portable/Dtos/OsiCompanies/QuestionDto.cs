/*
 * Holds one question's tag with the count of each of its answers.
 */
using System.Collections.Generic;

namespace Portable.Dtos.OsiCompanies;

public class QuestionDto
{
    public string Tag { get; set; }
    public List<AnswerCountDto> Answers { get; set; }
}
