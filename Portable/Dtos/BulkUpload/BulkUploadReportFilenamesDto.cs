/*
 * Carries a list of bulk upload report file names. The list has no initializer, so it starts null.
 */
using System.Collections.Generic;

namespace Portable.Dtos.BulkUpload;

public class BulkUploadReportFilenamesDto
{
    public List<string> Filenames { get; set; }
}
