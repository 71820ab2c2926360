/*
 * Checks the company documents service end to end: adding documents, rejecting an oversized file,
 * archiving, listing, downloading an archived file and reading the premium flag.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Brirobex.WebBlazor.Client.Services.Companies;
using BriroBex.Portable.Common.Enums;
using Portable.Dtos.CompanyDocuments;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class DocumentsTests
{
    [Fact]
    public async Task AddArchiveAndFetchDocuments()
    {
        using var h = new ClientHarness();
        var companyId = await TasksTests.AdminWithCompany(h, tasksOnWeb: false);
        var documents = new CompanyDocumentsService(h.HttpService, h.ErrorService);

        var fence = await documents.CreateCompanyDocument(companyId, new CreateCompanyDocumentDto { Name = "Fence plan", FileType = "txt", Data = Encoding.UTF8.GetBytes("north paddock") });
        await documents.CreateCompanyDocument(companyId, new CreateCompanyDocumentDto { Name = "Chemicals", FileType = "txt", Data = new byte[] { 1 } });
        // The buffer is sized so that the server rejects it with FileSizeTooLarge instead of
        // storing it.
        var tooLarge = await documents.CreateCompanyDocument(companyId, new CreateCompanyDocumentDto { Name = "Video", FileType = "mp4", Data = new byte[20971521] });

        Assert.Contains(ErrorCode.FileSizeTooLarge, tooLarge.ErrorCodes);
        Assert.NotNull((await documents.ArchiveDocument(fence.Content.Id)).Document.DeletedUtc);
        // The list still includes archived documents, so filtering on a null DeletedUtc leaves
        // only the document that was not archived.
        var all = (await documents.GetCompanyDocuments(companyId)).ToList();
        Assert.Equal(new[] { "Chemicals" }, all.Where(d => d.Document.DeletedUtc == null).Select(d => d.Document.Name));
        // An archived document can still be downloaded. Its file name is Name plus "." plus
        // FileType, here "Fence plan.txt", and its bytes come back Base64-encoded.
        var file = await documents.GetCompanyDocumentFile(fence.Content.Id);
        Assert.Equal("Fence plan.txt", file.FileName);
        Assert.Equal("north paddock", Encoding.UTF8.GetString(Convert.FromBase64String(file.Bytes)));
        Assert.False(await documents.IsCompanyDocumentsPremium(companyId));
    }
}
