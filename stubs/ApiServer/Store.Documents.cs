// Stand-in back end: company documents (the file kept in memory) and whom they are shared with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiServer;

public partial class Store
{
    public List<DocumentRecord> Documents { get; } = new();

    public DocumentRecord FindDocument(long id) => Documents.FirstOrDefault(d => d.Id == id && FindCompany(d.CompanyId) != null);
}

public class DocumentRecord
{
    public long Id { get; set; }
    /// <summary>The company that added the document.</summary>
    public long CompanyId { get; set; }
    public long CreatedByUserId { get; set; }
    /// <summary>The proxy company the document is about (the company itself or one of its contractors).</summary>
    public long ForProxyCompanyId { get; set; }
    public string Name { get; set; }
    public string FileType { get; set; }
    public byte[] Data { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime? ExpiryUtc { get; set; }
    public DateTime? ArchivedUtc { get; set; }
    public List<long> SharedToCompanyIds { get; } = new();
}
