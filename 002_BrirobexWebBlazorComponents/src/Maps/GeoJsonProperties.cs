/*
 * String-keyed dictionary of GeoJSON properties that only this assembly can construct from
 * key-value pairs; a duplicate key makes the constructor throw ArgumentException.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using System.Collections.Generic;

    public class GeoJsonProperties : Dictionary<string, object>
    {
        internal GeoJsonProperties(params KeyValuePair<string, object>[] properties) : base(properties)
        {
        }
    }
}
