using MudBlazor;

namespace Brirobex.WebBlazor.Components.Themes;

/// <summary>
/// The app's theme, built once from the JSON in ThemeStrings.
/// </summary>
public static class ThemeManager
{
    public static MudTheme MainTheme { get; } = ThemeDeserializer.DeserializeMudTheme(ThemeStrings.MainThemeJson);
}
