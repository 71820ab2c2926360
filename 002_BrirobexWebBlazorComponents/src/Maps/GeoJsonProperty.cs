/*
 * Pairs a property key with a value and converts implicitly to KeyValuePair, so each instance can
 * be passed as an argument to the params constructor of GeoJsonProperties.
 */
namespace Brirobex.WebBlazor.Components.Maps
{
    using System.Collections.Generic;

    public struct GeoJsonProperty
    {
        internal string Key { get; set; }
        internal object Value { get; set; }


        internal GeoJsonProperty(string key, object value)
        {
            this.Key = key;
            this.Value = value;
        }
        

        public static implicit operator KeyValuePair<string, object>(GeoJsonProperty d)
        {
            return new KeyValuePair<string, object>(d.Key, d.Value);
        }
    }
}
