/*
 * A task model that also carries a property location.
 */
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Models.Tasks;

public class SharedTaskModel : TaskModel
{
    public PropertyLocationDto? PropertyLocation { get; set; }
}
