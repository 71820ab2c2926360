/*
 * Defines fixed hex colors for charts and a ten-entry series palette, from which a series index
 * picks its color by wrapping around.
 */
using MudBlazor.Extensions;

namespace Brirobex.WebBlazor.Components.Constants
{
    internal static class GraphColors
    {
        public const string Emerald = "#2DA95F";
        public const string Grass = "#38B33B";
        public const string LightGrass = "#B5F2B6";
        public const string Sky = "#176EBF";
        public const string LightSky = "#A4D0F8";
        public const string Blue = "#0099CC";
        public const string Orange = "#F56600";
        public const string Midnight = "#121424";
        public const string Turquoise = "#22EFCA";
        public const string Pink = "#FF70F9";
        public const string Purple = "#C200E1";
        public const string Red = "#FF6384";
        public const string DeepBlue = "#5D52FF";
        public const string Gold = "#FFD700";
        public const string Mist = "#D8D9DA";

        /// <summary>
        /// Grass, LightGrass, Sky, LightSky and Mist are not in this palette, so index lookups
        /// return only these ten colors, in this order.
        /// </summary>
        public static readonly string[] SeriesColors = new[] { Emerald, Blue, Orange, Midnight, Turquoise, Pink, Purple, Red, DeepBlue, Gold };

        public static string GetColorFromSeriesIndex(int index)
        {
            // Modulo wraps any non-negative index onto the palette, e.g. index 12 gives 12 % 10 =
            // 2, Orange; a negative index keeps its sign and falls outside the array.
            return SeriesColors[index % SeriesColors.Length];
        }
    }
}
