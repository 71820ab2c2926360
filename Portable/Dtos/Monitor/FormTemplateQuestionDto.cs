/*
 * Describes one form question: title, tag, question type, whether it shows in graphs, and its
 * options. GetFormTemplateQuestionDto derives from it with no changes.
 */
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Monitor;

public class FormTemplateQuestionDto
{
    public string Title { get; set; }
    public string Tag { get; set; }
    public FormQuestionType QuestionType { get; set; }
    public bool IsShownInGraphs { get; set; }
    public List<string> Options { get; set; }
}
