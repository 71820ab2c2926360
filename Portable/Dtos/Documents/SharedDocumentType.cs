namespace Portable.Dtos.Documents;

/// <summary>
/// The kind of a document a visitor shares; the code names no kind, so there is one.
/// </summary>
public enum SharedDocumentType
{
    Other
}
