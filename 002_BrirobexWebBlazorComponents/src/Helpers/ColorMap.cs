/*
 * Turns the FontColor and WebColor enums into front-end style names. FontColor values become
 * text-color class names, and WebColor values become CSS custom property names that start with
 * --web-. Both methods are pure switch lookups with no shared state. Any value without its own arm
 * falls back to a default: text-gray-900 for fonts and --web-white for web colors.
 */
using Brirobex.WebShared.Enums;


namespace Brirobex.WebBlazor.Components.Helpers
{
    /// <summary>
    /// Utility class for mapping colours in the frontend.
    /// </summary>
    public static class ColorMap
    {
        /// <summary>
        /// Returns a text utility class for a font color. The enum name does not give the shade:
        /// Emerald200 maps to text-emerald-600 and Red200 to text-red-500, so read the table
        /// instead of building a class from the name. Several inputs share one class: Accents1,
        /// GreyScales8 and any unmatched value all give text-gray-900, and Accents2 and GreyScales5
        /// both give text-gray-600.
        /// </summary>
        public static string GetFontColorClass(FontColor color)
        {
            return color switch
            {
                FontColor.Accents1 => "text-gray-900",
                FontColor.Accents2 => "text-gray-600",
                FontColor.Accents3 => "text-white",
                
                FontColor.GreyScales0 => "text-gray-25",
                FontColor.GreyScales1 => "text-gray-100",
                FontColor.GreyScales2 => "text-gray-300",
                FontColor.GreyScales3 => "text-gray-400",
                FontColor.GreyScales4 => "text-gray-500",
                FontColor.GreyScales5 => "text-gray-600",
                FontColor.GreyScales7 => "text-gray-700",
                FontColor.GreyScales8 => "text-gray-900",
                
                FontColor.Emerald200 => "text-emerald-600",
                FontColor.Emerald300 => "text-emerald-700",
                FontColor.Emerald400 => "text-emerald-800",
                FontColor.Emerald500 => "text-emerald-900",
                
                FontColor.Warning100 => "text-warning-500",
                FontColor.Warning200 => "text-warning-600",
                FontColor.Warning500 => "text-warning-700",
                
                FontColor.Red200 => "text-red-500",
                FontColor.Red300 => "text-red-600",
                FontColor.Red500 => "text-red-700",
                
                FontColor.Success100 => "text-success-600",
                FontColor.Success500 => "text-success-700",
                
                FontColor.Sky100 => "text-sky-600",
                FontColor.Sky200 => "text-sky-700",
                
                FontColor.Water300 => "text-water-700",
                
                FontColor.GrayBlue200 => "text-gray-blue-600",
                
                FontColor.Navy200 => "text-navy-600",
                FontColor.Navy300 => "text-navy-700",
                
                FontColor.Midnight0=> "text-harvest-midnight-200",
                FontColor.Midnight1=> "text-harvest-midnight-300",
                FontColor.Midnight300=> "text-harvest-midnight-500",
                
                FontColor.Purple100 => "text-purple-600",
                
                _ => "text-gray-900"
            };
        }

        /// <summary>
        /// Returns the bare custom property name, such as --web-dairy-cream-25 for DairyCream, with
        /// no var() around it. White and any unmatched value both give --web-white.
        /// </summary>
        public static string GetWebColor(WebColor color)
        {
            return color switch
            {
                WebColor.White => "--web-white",
                WebColor.DairyCream => "--web-dairy-cream-25",
                WebColor.SkimCream=> "--web-dairy-cream-50",
                WebColor.SkimMilkPowder=> "--web-dairy-cream-200",
                WebColor.StockWhite=> "--web-gray-200",
                WebColor.LandDropWhisper=> "--web-harvest-midnight-25",
                WebColor.FieldStubble=> "--web-harvest-midnight-100",
                WebColor.SummerField=> "--web-harvest-midnight-200",
                WebColor.CropDust=> "--web-harvest-midnight-300",
                WebColor.TapRootTether=> "--web-harvest-midnight-400",
                WebColor.NoonVermin=> "--web-harvest-midnight-500",
                WebColor.SilageSinew=> "--web-harvest-midnight-600",
                WebColor.DarkTawBag=> "--web-harvest-midnight-700",
                WebColor.TinyHenHouse=> "--web-harvest-midnight-800",
                _ => "--web-white"
            };
        }
    }
}
