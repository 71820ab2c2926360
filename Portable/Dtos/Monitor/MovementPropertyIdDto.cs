namespace Portable.Dtos.Monitor;

/// <summary>
/// A place of a movement, by its Brirobex id or its industry id. Equal when both ids are equal; its text (shown in
/// the tracing table, and what the trace insights tell places apart by) is the industry id, else the Brirobex id.
/// </summary>
public record MovementPropertyIdDto
{
    public long? BrirobexId { get; set; }
    public string IndustryId { get; set; }

    public override string ToString() => string.IsNullOrWhiteSpace(IndustryId) ? $"Brirobex ID: {BrirobexId}" : IndustryId;
}
