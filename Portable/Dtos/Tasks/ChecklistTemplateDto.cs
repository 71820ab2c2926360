/*
 * A template checklist whose items are plain strings, unlike the CheckboxDto entries of
 * ChecklistDto.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Tasks;

public class ChecklistTemplateDto
{
    public long? Id { get; set; }
    public string Description { get; set; }
    public List<string> Items { get; set; }
}
