/*
 * Names one visitor's shared document to verify, with a Revert flag for the reverse.
 */
namespace Portable.Dtos.Documents;

public class VerifyDocumentDto
{
    public long VisitingUserId { get; set; }
    public long DocumentId { get; set; }
    public bool Revert { get; set; }
}
