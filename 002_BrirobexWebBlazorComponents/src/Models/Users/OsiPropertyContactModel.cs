/*
 * Holds a contact's email, phone and properties, a count of properties with recording enabled, and
 * UI state for sending.
 */
using System.Diagnostics.CodeAnalysis;
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.Models.Users;

[SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
public class OsiPropertyContactModel
{
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }

    private List<OsiPropertyOrSuggestedPropertyDto> _properties = null!;
    public List<OsiPropertyOrSuggestedPropertyDto> Properties
    {
        get { return _properties; }
        set
        {
            _properties = value;
            // Each assignment recounts EnabledPropertiesCount; for example, three properties with
            // two enabled gives 2. A null list throws. Later edits to the list are not counted
            // until Properties is assigned again.
            EnabledPropertiesCount = _properties.Count(p => p.IsRecordingEnabled);
        }
    }
    public int EnabledPropertiesCount { get; set; }

    public bool SearchMatchesOnContact { get; set; } = true;

    public DateTime? LastInvitedUtc { get; set; }

    public bool DropDownOpen { get; set; }

    public bool IsSending { get; set; }

    public bool HasSent { get; set; }
}
