/*
 * A named checkbox with IsChecked and Notes; its nullable Id may be left unset.
 */
namespace Portable.Dtos.Tasks;

public class CheckboxDto
{
    public long? Id { get; set; }
    public string Name { get; set; }
    public bool IsChecked { get; set; }
    public string Notes { get; set; }
}
