/*
 * A checklist with a description, its CheckboxDto items and SubtaskDto entries; both lists are
 * null until set.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Tasks;

public class ChecklistDto
{
    public long? Id { get; set; }
    public string Description { get; set; }
    public List<CheckboxDto> Checkboxes { get; set; }
    public List<SubtaskDto> Subtasks { get; set; }
}
