/*
 * Builds a MudBlazor theme from a JSON string by reading it twice with Newtonsoft.Json: once
 * straight into MudTheme, and once into private mirror classes in which each color is an object
 * holding a string Value. Colors, the two drawer widths and five z-index layers are then copied
 * from the mirror onto the MudTheme, replacing what the first pass set for those fields. Callers
 * pass the JSON to DeserializeMudTheme and get the filled theme back, and no state is kept between
 * calls.
 */
using MudBlazor;
using MudBlazor.Utilities;
using Newtonsoft.Json;

namespace Brirobex.WebBlazor.Components.Themes;

/// <summary>
/// Stateless, so each call works only on its argument and the two objects it creates.
/// </summary>
public static class ThemeDeserializer
{
    #region Private classes

    /// <summary>
    /// Mirror of the JSON root. A key absent from the JSON leaves its property null despite the
    /// initializer, and the copy in DeserializeMudTheme then throws NullReferenceException on it,
    /// so Palette, LayoutProperties and ZIndex must all be present.
    /// </summary>
    private class DeserializableTheme
    {
        #region Public properties

        public PaletteClass Palette { get; set; } = null!;

        public LayoutPropertiesClass LayoutProperties { get; set; } = null!;

        public ZIndex ZIndex { get; set; } = null!;

        #endregion
    }

    /// <summary>
    /// Wraps one color as an object with a Value string, so a palette entry in the JSON looks like
    /// "Primary": { "Value": "#ffffff" }. The string becomes a MudColor through an explicit
    /// conversion in DeserializeMudTheme.
    /// </summary>
    private class ColorClass
    {
        #region Public properties

        public string Value { get; set; } = null!;

        #endregion
    }

    /// <summary>
    /// Each property matches a JSON key under Palette by name. Every one is read during the copy,
    /// so a missing key leaves it null and the copy throws on .Value.
    /// </summary>
    private class PaletteClass
    {
        #region Public properties

        public ColorClass Black { get; set; } = null!;

        public ColorClass White { get; set; } = null!;

        public ColorClass Primary { get; set; } = null!;

        public ColorClass PrimaryContrastText { get; set; } = null!;

        public ColorClass Secondary { get; set; } = null!;

        public ColorClass SecondaryContrastText { get; set; } = null!;

        public ColorClass Tertiary { get; set; } = null!;

        public ColorClass TertiaryContrastText { get; set; } = null!;

        public ColorClass Info { get; set; } = null!;

        public ColorClass InfoContrastText { get; set; } = null!;

        public ColorClass Success { get; set; } = null!;

        public ColorClass SuccessContrastText { get; set; } = null!;

        public ColorClass Warning { get; set; } = null!;

        public ColorClass WarningContrastText { get; set; } = null!;

        public ColorClass Error { get; set; } = null!;

        public ColorClass ErrorContrastText { get; set; } = null!;

        public ColorClass Dark { get; set; } = null!;

        public ColorClass DarkContrastText { get; set; } = null!;

        public ColorClass TextPrimary { get; set; } = null!;

        public ColorClass TextSecondary { get; set; } = null!;

        public ColorClass TextDisabled { get; set; } = null!;

        public ColorClass ActionDefault { get; set; } = null!;

        public ColorClass ActionDisabled { get; set; } = null!;

        public ColorClass ActionDisabledBackground { get; set; } = null!;

        public ColorClass Background { get; set; } = null!;

        /// <summary>
        /// Read from the key BackgroundGrey but copied to the MudBlazor palette property
        /// BackgroundGray.
        /// </summary>
        public ColorClass BackgroundGrey { get; set; } = null!;

        public ColorClass Surface { get; set; } = null!;

        public ColorClass DrawerBackground { get; set; } = null!;

        public ColorClass DrawerText { get; set; } = null!;

        public ColorClass DrawerIcon { get; set; } = null!;

        public ColorClass AppbarBackground { get; set; } = null!;

        public ColorClass AppbarText { get; set; } = null!;

        public ColorClass LinesDefault { get; set; } = null!;

        public ColorClass LinesInputs { get; set; } = null!;

        public ColorClass TableLines { get; set; } = null!;

        public ColorClass TableStriped { get; set; } = null!;

        public ColorClass TableHover { get; set; } = null!;

        public ColorClass Divider { get; set; } = null!;

        public ColorClass DividerLight { get; set; } = null!;

        #endregion
    }

    /// <summary>
    /// Widths stay strings and are copied unchanged, with no parsing or unit check. An absent key
    /// copies null.
    /// </summary>
    private class LayoutPropertiesClass
    {
        #region Public properties

        public string DrawerWidthLeft { get; set; } = null!;

        public string DrawerWidthRight { get; set; } = null!;

        #endregion
    }

    /// <summary>
    /// Plain ints, so a layer left out of the JSON stays 0 here.
    /// </summary>
    private class ZIndex
    {
        #region Public properties

        public int Drawer { get; set; }

        public int Popover { get; set; }

        public int AppBar { get; set; }

        public int Dialog { get; set; }

        public int Tooltip { get; set; }

        #endregion
    }

    #endregion

    #region Public methods

    /// <summary>
    /// The ! suppressions only silence nullable warnings, and a null result would throw at the
    /// first member access below. Invalid JSON throws in the first DeserializeObject call, before
    /// anything is copied. Both passes read the same string, so the mirror's values replace the
    /// first pass for every field copied below. Fields outside the mirror keep what the first pass
    /// gave MudTheme.
    /// </summary>
    public static MudTheme DeserializeMudTheme(string mainThemeJson)
    {
        // ReSharper disable once NullableWarningSuppressionIsUsed
        MudTheme mudTheme = JsonConvert.DeserializeObject<MudTheme>(mainThemeJson)!;

        // ReSharper disable once NullableWarningSuppressionIsUsed
        DeserializableTheme deserializableTheme = JsonConvert.DeserializeObject<DeserializableTheme>(mainThemeJson)!;

        // Only PaletteLight is written, and any other palette on mudTheme keeps what the first
        // pass produced. Each line converts one Value string to MudColor. If a line throws, the
        // lines before it have already changed mudTheme, but the method does not return it.
        mudTheme.PaletteLight.Primary = (MudColor)deserializableTheme.Palette.Primary.Value;
        mudTheme.PaletteLight.Black = (MudColor)deserializableTheme.Palette.Black.Value;
        mudTheme.PaletteLight.White = (MudColor)deserializableTheme.Palette.White.Value;
        mudTheme.PaletteLight.Primary = (MudColor)deserializableTheme.Palette.Primary.Value;
        mudTheme.PaletteLight.PrimaryContrastText = (MudColor)deserializableTheme.Palette.PrimaryContrastText.Value;
        mudTheme.PaletteLight.Secondary = (MudColor)deserializableTheme.Palette.Secondary.Value;
        mudTheme.PaletteLight.SecondaryContrastText = (MudColor)deserializableTheme.Palette.SecondaryContrastText.Value;
        mudTheme.PaletteLight.Tertiary = (MudColor)deserializableTheme.Palette.Tertiary.Value;
        mudTheme.PaletteLight.TertiaryContrastText = (MudColor)deserializableTheme.Palette.TertiaryContrastText.Value;
        mudTheme.PaletteLight.Info = (MudColor)deserializableTheme.Palette.Info.Value;
        mudTheme.PaletteLight.InfoContrastText = (MudColor)deserializableTheme.Palette.InfoContrastText.Value;
        mudTheme.PaletteLight.Success = (MudColor)deserializableTheme.Palette.Success.Value;
        mudTheme.PaletteLight.SuccessContrastText = (MudColor)deserializableTheme.Palette.SuccessContrastText.Value;
        mudTheme.PaletteLight.Warning = (MudColor)deserializableTheme.Palette.Warning.Value;
        mudTheme.PaletteLight.WarningContrastText = (MudColor)deserializableTheme.Palette.WarningContrastText.Value;
        mudTheme.PaletteLight.Error = (MudColor)deserializableTheme.Palette.Error.Value;
        mudTheme.PaletteLight.ErrorContrastText = (MudColor)deserializableTheme.Palette.ErrorContrastText.Value;
        mudTheme.PaletteLight.Dark = (MudColor)deserializableTheme.Palette.Dark.Value;
        mudTheme.PaletteLight.DarkContrastText = (MudColor)deserializableTheme.Palette.DarkContrastText.Value;
        mudTheme.PaletteLight.TextPrimary = (MudColor)deserializableTheme.Palette.TextPrimary.Value;
        mudTheme.PaletteLight.TextSecondary = (MudColor)deserializableTheme.Palette.TextSecondary.Value;
        mudTheme.PaletteLight.TextDisabled = (MudColor)deserializableTheme.Palette.TextDisabled.Value;
        mudTheme.PaletteLight.ActionDefault = (MudColor)deserializableTheme.Palette.ActionDefault.Value;
        mudTheme.PaletteLight.ActionDisabled = (MudColor)deserializableTheme.Palette.ActionDisabled.Value;
        mudTheme.PaletteLight.ActionDisabledBackground = (MudColor)deserializableTheme.Palette.ActionDisabledBackground.Value;
        mudTheme.PaletteLight.Background = (MudColor)deserializableTheme.Palette.Background.Value;
        mudTheme.PaletteLight.BackgroundGray = (MudColor)deserializableTheme.Palette.BackgroundGrey.Value;
        mudTheme.PaletteLight.Surface = (MudColor)deserializableTheme.Palette.Surface.Value;
        mudTheme.PaletteLight.DrawerBackground = (MudColor)deserializableTheme.Palette.DrawerBackground.Value;
        mudTheme.PaletteLight.DrawerText = (MudColor)deserializableTheme.Palette.DrawerText.Value;
        mudTheme.PaletteLight.DrawerIcon = (MudColor)deserializableTheme.Palette.DrawerIcon.Value;
        mudTheme.PaletteLight.AppbarBackground = (MudColor)deserializableTheme.Palette.AppbarBackground.Value;
        mudTheme.PaletteLight.AppbarText = (MudColor)deserializableTheme.Palette.AppbarText.Value;
        mudTheme.PaletteLight.LinesDefault = (MudColor)deserializableTheme.Palette.LinesDefault.Value;
        mudTheme.PaletteLight.LinesInputs = (MudColor)deserializableTheme.Palette.LinesInputs.Value;
        mudTheme.PaletteLight.TableLines = (MudColor)deserializableTheme.Palette.TableLines.Value;
        mudTheme.PaletteLight.TableStriped = (MudColor)deserializableTheme.Palette.TableStriped.Value;
        mudTheme.PaletteLight.TableHover = (MudColor)deserializableTheme.Palette.TableHover.Value;
        mudTheme.PaletteLight.Divider = (MudColor)deserializableTheme.Palette.Divider.Value;
        mudTheme.PaletteLight.DividerLight = (MudColor)deserializableTheme.Palette.DividerLight.Value;

        // mudTheme.LayoutProperties and mudTheme.ZIndex are written through rather than replaced,
        // so both objects must exist after the first pass.
        mudTheme.LayoutProperties.DrawerWidthLeft = deserializableTheme.LayoutProperties.DrawerWidthLeft;
        mudTheme.LayoutProperties.DrawerWidthRight = deserializableTheme.LayoutProperties.DrawerWidthRight;

        // Every layer is assigned even when the JSON omits it. For example, a JSON ZIndex of {
        // "Drawer": 1100 } sets Drawer to 1100 and leaves Popover, AppBar, Dialog and Tooltip at
        // 0, overwriting their first-pass values.
        mudTheme.ZIndex.Drawer = deserializableTheme.ZIndex.Drawer;
        mudTheme.ZIndex.Popover = deserializableTheme.ZIndex.Popover;
        mudTheme.ZIndex.AppBar = deserializableTheme.ZIndex.AppBar;
        mudTheme.ZIndex.Dialog = deserializableTheme.ZIndex.Dialog;
        mudTheme.ZIndex.Tooltip = deserializableTheme.ZIndex.Tooltip;

        // Returns the first-pass object, now holding the copied values. The mirror object is
        // discarded.
        return mudTheme;
    }

    #endregion
}
