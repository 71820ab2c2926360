/*
 * A selectable team entry with its id, name and a member list that starts empty.
 */
using Portable.Dtos.Teams;

namespace Brirobex.WebBlazor.Components.Models.Teams;

public class SelectableTeam : ISelectable
{
    public string? Name { get; set; }
    public bool Selected { get; set; }
    public long Id { get; set; }
    public List<TeamMemberDto> Members { get; set; } = new List<TeamMemberDto>();
}
