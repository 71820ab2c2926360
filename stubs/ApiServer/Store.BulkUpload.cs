// Stand-in back end: the files system maintenance's bulk upload and preprocessing write (their reports and outputs),
// by file name.
using System.Collections.Generic;

namespace ApiServer;

public partial class Store
{
    public Dictionary<string, string> BulkUploadReports { get; } = new();
    public Dictionary<string, string> PreprocessedFiles { get; } = new();
}
