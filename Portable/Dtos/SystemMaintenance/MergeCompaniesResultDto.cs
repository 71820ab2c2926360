/*
 * Reports whether a company merge succeeded, with an error message text.
 */
namespace Portable.Dtos.SystemMaintenance;

public class MergeCompaniesResultDto
{
    public bool IsSuccess { get; set; }
    public string ErrorMessage { get; set; }
}
