/*
 * Maps each named image to a (Src, Alt) tuple whose Src is a path under the component library's
 * static images folder and whose Alt is a Resource string, a literal, or an empty string. Each
 * property getter is expression-bodied, so it builds a new tuple and reads its Resource value on
 * every access. Risk icons are resolved from a RiskType through extension methods. GetAllLogos
 * uses reflection over these same properties to gather every one whose name ends in "Logo".
 */
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Constants
{
    public static class ImagePath
    {
        /// <summary>
        /// Relative path under "_content/{library}", where ASP.NET Core serves a Razor class
        /// library's static files; every Src is plain concatenation onto it, so the trailing slash
        /// is required.
        /// </summary>
        public const string BasePath = "./_content/Brirobex.WebBlazor.Components/images/";

        /// <summary>
        /// Kept private and as a field, so reflection in GetAllLogos never sees it.
        /// </summary>
        private const string RiskImageBasePath = BasePath + "risks/";

        public static (string Src, string Alt) EmptySearchResultsCircle =>
            ($"{BasePath}empty_search_results_circle.svg", Resource.NoResultsFound);

        /// <summary>
        /// The empty Alt strings on this and several later images are literal empty strings, not
        /// Resource lookups.
        /// </summary>
        public static (string Src, string Alt) TrialRegistrationPageBackgroundDesktop =>
            ($"{BasePath}trial_registration_page_background_desktop.png", "");

        public static (string Src, string Alt) TrialRegistrationPageBackgroundTablet =>
            ($"{BasePath}trial_registration_page_background_tablet.png", "");

        public static (string Src, string Alt) TrialRegistrationPageBackgroundMobile =>
            ($"{BasePath}trial_registration_page_background_mobile.png", "");

        public static (string Src, string Alt) NoPropertiesCircle =>
            ($"{BasePath}no_properties_circle.svg", "");

        public static (string Src, string Alt) NoCompanyCircle =>
            ($"{BasePath}no_company_circle.svg", "");

        public static (string Src, string Alt) Error403 => ($"{BasePath}403_error.jpg", "");

        public static (string Src, string Alt) Error404 => ($"{BasePath}404_error.jpg", "");

        public static (string Src, string Alt) Error500 => ($"{BasePath}500_error.jpg", "");

        public static (string Src, string Alt) JoinBrirobexMap =>
            ($"{BasePath}join-brirobex-map.webp", "Join Brirobex Map");

        public static (string Src, string Alt) JoinBrirobexPhone =>
            ($"{BasePath}join-brirobex-phone.webp", "Join Brirobex Phone");

        public static (string Src, string Alt) SelmeroFarms =>
            ($"{BasePath}registration-page-marketing.jpg", "Selmero Farms");

        public static (string Src, string Alt) OsiMovements =>
            ($"{BasePath}osi/osi-movements.webp", "Osi Movements");

        public static (string Src, string Alt) OsiFootBath =>
            ($"{BasePath}osi/osi-foot-bath.webp", "Osi Foot Bath");

        public static (string Src, string Alt) GetAccessPattern =>
            ($"{BasePath}get_access_pattern.svg", "Get Access Pattern");

        /// <summary>
        /// Any tuple-typed property ending in "Logo" is collected automatically by GetAllLogos, so
        /// adding one here is enough to include it; the Alt text need not match the property name.
        /// </summary>
        public static (string Src, string Alt) PrinezoLogo =>
            ($"{BasePath}logosNz/prinezo-logo_navy.webp", "Prinezo");

        public static (string Src, string Alt) TAndGLogo =>
            ($"{BasePath}logosNz/t-and-g-logo-mobile.png", "Harbour Growers");

        public static (string Src, string Alt) ZaltatixsLogo =>
            ($"{BasePath}logosNz/zaltatixs-logo_navy.webp", "Zaltatixs");

        public static (string Src, string Alt) ValtalioLogo =>
            ($"{BasePath}logosNz/valtalio-logo-mobile.png", "Valtalio");

        public static (string Src, string Alt) CloudyBayLogo =>
            ($"{BasePath}logosNz/cloudy-bay-logo_navy.webp", "Misty Cove");

        public static (string Src, string Alt) DmsLogo =>
            ($"{BasePath}logosNz/dms-logo_navy.webp", "KPR");

        public static (string Src, string Alt) MelnotiaLogo =>
            ($"{BasePath}logosNz/melnotia-logo_grey.webp", "Melnotia");

        public static (string Src, string Alt) SolvatroLogo =>
            ($"{BasePath}logosNz/solvatro-logo_navy.webp", "Solvatro");

        public static (string Src, string Alt) DranorioLogo =>
            ($"{BasePath}logosNz/dranorio_logo.png", "Dranorio");

        public static (string Src, string Alt) PivotHorticultureLogo =>
        ($"{BasePath}logosNz/pivothort-logo_navy.webp", "Summit Orchards");

        public static (string Src, string Alt) AccoladeLogo =>
            ($"{BasePath}logosAu/accolade-logo_navy.webp", "Laurel Vineyards");

        public static (string Src, string Alt) CmvFarmsLogo =>
            ($"{BasePath}logosAu/cmv-farms-logo_navy.webp", "Ridgeline Estates");

        public static (string Src, string Alt) PritavexLogo =>
            ($"{BasePath}logosAu/pritavex-logo.png", "Pritavex");

        public static (string Src, string Alt) SyviVikLogo =>
            ($"{BasePath}logosAu/syvivik-logo.webp", "SyviVik");

        public static (string Src, string Alt) PelsavelLogo =>
            ($"{BasePath}logosAu/pelsavel-logo_navy.webp", "Pelsavel");

        public static (string Src, string Alt) DalviLioLogo =>
            ($"{BasePath}logosAu/dalvilio-logo_navy.webp", "DalviLio");

        public static (string Src, string Alt) PinnacleDrinksLogo =>
            ($"{BasePath}logosAu/pinnacle-drinks-logo.png", "Crest Beverages");

        public static (string Src, string Alt) SouthernCrossFarmsLogo =>
            ($"{BasePath}logosAu/southern-cross-farms-logo.webp", "Polar Star Growers");

        public static (string Src, string Alt) TreasuryWineEstatesLogo =>
            ($"{BasePath}logosAu/treasury_wine_estates_logo-1-1.webp", "Vault Cellars");

        public static (string Src, string Alt) WelneroLogo =>
            ($"{BasePath}logosAu/welnero-logo_navy.webp", "Welnero");

        /// <summary>
        /// Not named with a "Logo" suffix, so GetAllLogos leaves it out even though it sits next to
        /// the logo entries.
        /// </summary>
        public static (string Src, string Alt) IphoneMockup =>
            ($"{BasePath}iphone-mockup.svg", "Iphone Mockup Frame");

        public static (string Src, string Alt) AddRisk => ($"{BasePath}risk.webp", Resource.AddRisk);

        public static (string Src, string Alt) RiskNotFound => ($"{BasePath}risk_not_found.webp", Resource.NoRisks);

        /// <summary>
        /// The Src is RiskImageBasePath followed by whatever relative path GetRiskIconPath(true)
        /// returns, and the Alt is the risk type's localized description; as a method it is never
        /// picked up by GetAllLogos.
        /// </summary>
        public static (string Src, string Alt) GetRiskIconImagePath(RiskType riskType)
        {
            return ($"{RiskImageBasePath}{riskType.GetRiskIconPath(true)}", riskType.GetLocalizedDescription());
        }

        public static (string Src, string Alt) DeleteFile => ($"{BasePath}delete_file.webp", Resource.DeleteFile);

        public static (string Src, string Alt) ChangeStatus => ($"{BasePath}change_status.webp", Resource.ChangeStatus);

        /// <summary>
        /// GetProperties() returns public properties, and all of them here are static, which is why
        /// GetValue(null) works; tuple element names are erased at runtime, so the type check
        /// matches any (string, string) property. For example, AccoladeLogo passes both filters,
        /// while IphoneMockup and GetRiskIconImagePath do not. Reflection gives no guaranteed
        /// property order, so callers should not rely on the order of the results.
        /// </summary>
        public static IEnumerable<(string Src, string Alt)> GetAllLogos()
        {
            var logoProperties = typeof(ImagePath)
                .GetProperties()
                .Where(p => p.PropertyType == typeof((string Src, string Alt)))
                .Select(p => ((Image: ((string Src, string Alt))p.GetValue(null)!, IsLogo: p.Name.EndsWith("Logo"))))
                .Where(lp => lp.IsLogo);

            // Drops the IsLogo flag; the query is deferred, so reflection and getters run again on
            // each enumeration.
            return logoProperties
                .Select(lp => (lp.Image.Src, lp.Image.Alt));
        }
    }
}
