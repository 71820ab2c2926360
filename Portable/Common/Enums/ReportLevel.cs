/*
 * Report scope: Company is 0 and the default; Property is 1.
 */
namespace BriroBex.Portable.Common.Enums;

public enum ReportLevel
{
    Company,
    Property
}
