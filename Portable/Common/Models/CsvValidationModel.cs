using System.Collections.Generic;

namespace BriroBex.Portable.Common.Models;

/// <summary>
/// The rows of an uploaded CSV file sorted into those that can be used and those that cannot, with the
/// reasons for the latter.
/// </summary>
public class CsvValidationModel<T>
{
    public List<T> ValidRows { get; set; } = [];

    public List<T> InvalidRows { get; set; } = [];

    public List<string> Errors { get; set; } = [];
}
