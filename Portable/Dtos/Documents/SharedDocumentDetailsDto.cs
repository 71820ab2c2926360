/*
 * One document a visitor shared: id, name, kind, UTC added and expiry dates, verification with who
 * and when, and whether it was removed.
 */
using System;

namespace Portable.Dtos.Documents;

public class SharedDocumentDetailsDto
{
    public long DocumentId { get; set; }
    public string Name { get; set; }
    public SharedDocumentType Type { get; set; }
    public DateTime DateAddedUtc { get; set; }
    public DateTime ExpiryDateUtc { get; set; }
    public bool IsVerified { get; set; }
    public string VerifiedByName { get; set; }
    /// <summary>
    /// Nullable, unlike ExpiryDateUtc, which always carries a value.
    /// </summary>
    public DateTime? VerifiedAtUtc { get; set; }
    public bool IsRemoved { get; set; }
}
