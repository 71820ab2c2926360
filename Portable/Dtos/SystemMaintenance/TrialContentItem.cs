/*
 * Three strings, Icon, Text and Url, making up one entry of the TrialConfigurationDto content
 * lists.
 */
namespace Portable.Dtos.SystemMaintenance;

public class TrialContentItem
{
    public string Icon { get; set; }
    public string Text { get; set; }
    public string Url { get; set; }
}
