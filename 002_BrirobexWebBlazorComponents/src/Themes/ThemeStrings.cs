/*
 * Holds one compile-time JSON document describing a complete visual theme: a light palette, a dark
 * palette, shadow elevations, typography, layout sizes and stacking order. The document is stored
 * as a C# raw string literal, so its quotes and braces need no escaping. Because it is not an
 * interpolated string, the braces stay literal. The code here only holds the text and does nothing
 * else with it. Any parsing or applying happens elsewhere, so key names and value shapes must be
 * kept as they are for whatever reads them.
 */
namespace Brirobex.WebBlazor.Components.Themes;

/// <summary>
/// Static holder with no state or behaviour, visible only inside this assembly. Its single constant
/// is baked into every use site in the assembly at compile time, so editing the JSON takes effect
/// only after a rebuild.
/// </summary>
internal static class ThemeStrings
{
    /// <summary>
    /// Palette and PaletteDark carry the same keys, and each colour object spells one colour
    /// several ways. Value is #rrggbbaa; R, G, B and A are 0–255; APercentage is A/255 rounded to
    /// two places; H is in degrees; S and L are fractions. For example, TextSecondary has A 137
    /// (hex 89), and 137/255 ≈ 0.537 gives 0.54. The Darken, Lighten, Gray and Overlay entries are
    /// plain CSS strings rather than objects, and HoverOpacity is a bare number. Elevation has 26
    /// entries: index 0 is "none" and each level up to 24 deepens the shadow. ZIndex values stack
    /// Drawer below AppBar, Dialog, Popover, Snackbar and Tooltip.
    /// </summary>
    internal const string MainThemeJson = """
                                          {
                                            "Palette": {
                                              "Black": {
                                                "Value": "#000000ff",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "White": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Primary": {
                                                "Value": "#2fb264ff",
                                                "R": 47,
                                                "G": 178,
                                                "B": 100,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 144,
                                                "L": 0.44,
                                                "S": 0.58
                                              },
                                              "PrimaryContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Secondary": {
                                                "Value": "#0399ccff",
                                                "R": 3,
                                                "G": 153,
                                                "B": 204,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 195,
                                                "L": 0.41,
                                                "S": 0.97
                                              },
                                              "SecondaryContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Tertiary": {
                                                "Value": "#bff90dff",
                                                "R": 191,
                                                "G": 249,
                                                "B": 13,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 75,
                                                "L": 0.51,
                                                "S": 0.95
                                              },
                                              "TertiaryContrastText": {
                                                "Value": "#000000ff",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "Info": {
                                                "Value": "#2196f3ff",
                                                "R": 33,
                                                "G": 150,
                                                "B": 243,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 207,
                                                "L": 0.54,
                                                "S": 0.9
                                              },
                                              "InfoContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Success": {
                                                "Value": "#00c853ff",
                                                "R": 0,
                                                "G": 200,
                                                "B": 83,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 145,
                                                "L": 0.39,
                                                "S": 1
                                              },
                                              "SuccessContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Warning": {
                                                "Value": "#ff9800ff",
                                                "R": 255,
                                                "G": 152,
                                                "B": 0,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 36,
                                                "L": 0.5,
                                                "S": 1
                                              },
                                              "WarningContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Error": {
                                                "Value": "#f44336ff",
                                                "R": 244,
                                                "G": 67,
                                                "B": 54,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 4,
                                                "L": 0.58,
                                                "S": 0.9
                                              },
                                              "ErrorContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Dark": {
                                                "Value": "#121424ff",
                                                "R": 18,
                                                "G": 20,
                                                "B": 36,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 233,
                                                "L": 0.11,
                                                "S": 0.33
                                              },
                                              "DarkContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "TextPrimary": {
                                                "Value": "#424242ff",
                                                "R": 66,
                                                "G": 66,
                                                "B": 66,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.26,
                                                "S": 0
                                              },
                                              "TextSecondary": {
                                                "Value": "#00000089",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 137,
                                                "APercentage": 0.54,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TextDisabled": {
                                                "Value": "#00000060",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 96,
                                                "APercentage": 0.38,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "ActionDefault": {
                                                "Value": "#00000089",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 137,
                                                "APercentage": 0.54,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "ActionDisabled": {
                                                "Value": "#00000042",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 66,
                                                "APercentage": 0.26,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "ActionDisabledBackground": {
                                                "Value": "#0000001e",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "Background": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "BackgroundGrey": {
                                                "Value": "#f5f5f5ff",
                                                "R": 245,
                                                "G": 245,
                                                "B": 245,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.96,
                                                "S": 0
                                              },
                                              "Surface": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "DrawerBackground": {
                                                "Value": "#121424ff",
                                                "R": 18,
                                                "G": 20,
                                                "B": 36,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 233,
                                                "L": 0.11,
                                                "S": 0.33
                                              },
                                              "DrawerText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "DrawerIcon": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "AppbarBackground": {
                                                "Value": "#121424ff",
                                                "R": 18,
                                                "G": 20,
                                                "B": 36,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 233,
                                                "L": 0.11,
                                                "S": 0.33
                                              },
                                              "AppbarText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "LinesDefault": {
                                                "Value": "#0000001e",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "LinesInputs": {
                                                "Value": "#bdbdbdff",
                                                "R": 189,
                                                "G": 189,
                                                "B": 189,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.74,
                                                "S": 0
                                              },
                                              "TableLines": {
                                                "Value": "#e0e0e0ff",
                                                "R": 224,
                                                "G": 224,
                                                "B": 224,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.88,
                                                "S": 0
                                              },
                                              "TableStriped": {
                                                "Value": "#f5f5f5ff",
                                                "R": 245,
                                                "G": 245,
                                                "B": 245,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.96,
                                                "S": 0
                                              },
                                              "TableHover": {
                                                "Value": "#0000000a",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 10,
                                                "APercentage": 0.04,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "Divider": {
                                                "Value": "#e0e0e0ff",
                                                "R": 224,
                                                "G": 224,
                                                "B": 224,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 0.88,
                                                "S": 0
                                              },
                                              "DividerLight": {
                                                "Value": "#000000cc",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 204,
                                                "APercentage": 0.8,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "PrimaryDarken": "rgb(39,145,81)",
                                              "PrimaryLighten": "rgb(62,204,118)",
                                              "SecondaryDarken": "rgb(3,129,171)",
                                              "SecondaryLighten": "rgb(4,182,241)",
                                              "TertiaryDarken": "rgb(165,219,6)",
                                              "TertiaryLighten": "rgb(199,250,46)",
                                              "InfoDarken": "rgb(12,128,223)",
                                              "InfoLighten": "rgb(71,167,245)",
                                              "SuccessDarken": "rgb(0,163,68)",
                                              "SuccessLighten": "rgb(0,235,98)",
                                              "WarningDarken": "rgb(214,129,0)",
                                              "WarningLighten": "rgb(255,167,36)",
                                              "ErrorDarken": "rgb(242,28,13)",
                                              "ErrorLighten": "rgb(246,96,85)",
                                              "DarkDarken": "rgb(7,8,14)",
                                              "DarkLighten": "rgb(31,36,51)",
                                              "HoverOpacity": 0.06,
                                              "GrayDefault": "#9E9E9E",
                                              "GrayLight": "#BDBDBD",
                                              "GrayLighter": "#E0E0E0",
                                              "GrayDark": "#757575",
                                              "GrayDarker": "#2f3342ff",
                                              "OverlayDark": "rgba(33,33,33,0.4980392156862745)",
                                              "OverlayLight": "rgba(255,255,255,0.4980392156862745)"
                                            },
                                            "PaletteDark": {
                                              "Black": {
                                                "Value": "#27272fff",
                                                "R": 39,
                                                "G": 39,
                                                "B": 47,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.17,
                                                "S": 0.09
                                              },
                                              "White": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Primary": {
                                                "Value": "#776be7ff",
                                                "R": 119,
                                                "G": 107,
                                                "B": 231,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 246,
                                                "L": 0.66,
                                                "S": 0.72
                                              },
                                              "PrimaryContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Secondary": {
                                                "Value": "#ff4081ff",
                                                "R": 255,
                                                "G": 64,
                                                "B": 129,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 340,
                                                "L": 0.63,
                                                "S": 1
                                              },
                                              "SecondaryContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Tertiary": {
                                                "Value": "#1ec8a5ff",
                                                "R": 30,
                                                "G": 200,
                                                "B": 165,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 168,
                                                "L": 0.45,
                                                "S": 0.74
                                              },
                                              "TertiaryContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Info": {
                                                "Value": "#3299ffff",
                                                "R": 50,
                                                "G": 153,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 210,
                                                "L": 0.6,
                                                "S": 1
                                              },
                                              "InfoContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Success": {
                                                "Value": "#0bba83ff",
                                                "R": 11,
                                                "G": 186,
                                                "B": 131,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 161,
                                                "L": 0.39,
                                                "S": 0.89
                                              },
                                              "SuccessContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Warning": {
                                                "Value": "#ffa800ff",
                                                "R": 255,
                                                "G": 168,
                                                "B": 0,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 40,
                                                "L": 0.5,
                                                "S": 1
                                              },
                                              "WarningContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Error": {
                                                "Value": "#f64e62ff",
                                                "R": 246,
                                                "G": 78,
                                                "B": 98,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 353,
                                                "L": 0.64,
                                                "S": 0.9
                                              },
                                              "ErrorContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "Dark": {
                                                "Value": "#27272fff",
                                                "R": 39,
                                                "G": 39,
                                                "B": 47,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.17,
                                                "S": 0.09
                                              },
                                              "DarkContrastText": {
                                                "Value": "#ffffffff",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 0,
                                                "L": 1,
                                                "S": 0
                                              },
                                              "TextPrimary": {
                                                "Value": "#ffffffb2",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 178,
                                                "APercentage": 0.7,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TextSecondary": {
                                                "Value": "#ffffff7f",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 127,
                                                "APercentage": 0.5,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TextDisabled": {
                                                "Value": "#ffffff33",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 51,
                                                "APercentage": 0.2,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "ActionDefault": {
                                                "Value": "#adadb1ff",
                                                "R": 173,
                                                "G": 173,
                                                "B": 177,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.69,
                                                "S": 0.02
                                              },
                                              "ActionDisabled": {
                                                "Value": "#ffffff42",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 66,
                                                "APercentage": 0.26,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "ActionDisabledBackground": {
                                                "Value": "#ffffff1e",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "Background": {
                                                "Value": "#32333dff",
                                                "R": 50,
                                                "G": 51,
                                                "B": 61,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 235,
                                                "L": 0.22,
                                                "S": 0.1
                                              },
                                              "BackgroundGrey": {
                                                "Value": "#27272fff",
                                                "R": 39,
                                                "G": 39,
                                                "B": 47,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.17,
                                                "S": 0.09
                                              },
                                              "Surface": {
                                                "Value": "#373740ff",
                                                "R": 55,
                                                "G": 55,
                                                "B": 64,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.23,
                                                "S": 0.08
                                              },
                                              "DrawerBackground": {
                                                "Value": "#27272fff",
                                                "R": 39,
                                                "G": 39,
                                                "B": 47,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.17,
                                                "S": 0.09
                                              },
                                              "DrawerText": {
                                                "Value": "#ffffff7f",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 127,
                                                "APercentage": 0.5,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "DrawerIcon": {
                                                "Value": "#ffffff7f",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 127,
                                                "APercentage": 0.5,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "AppbarBackground": {
                                                "Value": "#27272fff",
                                                "R": 39,
                                                "G": 39,
                                                "B": 47,
                                                "A": 255,
                                                "APercentage": 1,
                                                "H": 240,
                                                "L": 0.17,
                                                "S": 0.09
                                              },
                                              "AppbarText": {
                                                "Value": "#ffffffb2",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 178,
                                                "APercentage": 0.7,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "LinesDefault": {
                                                "Value": "#ffffff1e",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "LinesInputs": {
                                                "Value": "#ffffff4c",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 76,
                                                "APercentage": 0.3,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TableLines": {
                                                "Value": "#ffffff1e",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TableStriped": {
                                                "Value": "#00000005",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 5,
                                                "APercentage": 0.02,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "TableHover": {
                                                "Value": "#0000000a",
                                                "R": 0,
                                                "G": 0,
                                                "B": 0,
                                                "A": 10,
                                                "APercentage": 0.04,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "Divider": {
                                                "Value": "#ffffff1e",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 30,
                                                "APercentage": 0.12,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "DividerLight": {
                                                "Value": "#ffffff0f",
                                                "R": 255,
                                                "G": 255,
                                                "B": 255,
                                                "A": 15,
                                                "APercentage": 0.06,
                                                "H": 0,
                                                "L": 0,
                                                "S": 0
                                              },
                                              "PrimaryDarken": "rgb(90,75,226)",
                                              "PrimaryLighten": "rgb(151,141,236)",
                                              "SecondaryDarken": "rgb(255,31,105)",
                                              "SecondaryLighten": "rgb(255,102,153)",
                                              "TertiaryDarken": "rgb(25,169,140)",
                                              "TertiaryLighten": "rgb(42,223,187)",
                                              "InfoDarken": "rgb(10,133,255)",
                                              "InfoLighten": "rgb(92,173,255)",
                                              "SuccessDarken": "rgb(9,154,108)",
                                              "SuccessLighten": "rgb(13,222,156)",
                                              "WarningDarken": "rgb(214,143,0)",
                                              "WarningLighten": "rgb(255,182,36)",
                                              "ErrorDarken": "rgb(244,47,70)",
                                              "ErrorLighten": "rgb(248,119,134)",
                                              "DarkDarken": "rgb(23,23,28)",
                                              "DarkLighten": "rgb(56,56,67)",
                                              "HoverOpacity": 0.06,
                                              "GrayDefault": "#9E9E9E",
                                              "GrayLight": "#BDBDBD",
                                              "GrayLighter": "#E0E0E0",
                                              "GrayDark": "#757575",
                                              "GrayDarker": "#616161",
                                              "OverlayDark": "rgba(33,33,33,0.4980392156862745)",
                                              "OverlayLight": "rgba(255,255,255,0.4980392156862745)"
                                            },
                                            "Shadows": {
                                              "Elevation": [
                                                "none",
                                                "0px 2px 1px -1px rgba(0,0,0,0.2),0px 1px 1px 0px rgba(0,0,0,0.14),0px 1px 3px 0px rgba(0,0,0,0.12)",
                                                "0px 3px 1px -2px rgba(0,0,0,0.2),0px 2px 2px 0px rgba(0,0,0,0.14),0px 1px 5px 0px rgba(0,0,0,0.12)",
                                                "0px 3px 3px -2px rgba(0,0,0,0.2),0px 3px 4px 0px rgba(0,0,0,0.14),0px 1px 8px 0px rgba(0,0,0,0.12)",
                                                "0px 2px 4px -1px rgba(0,0,0,0.2),0px 4px 5px 0px rgba(0,0,0,0.14),0px 1px 10px 0px rgba(0,0,0,0.12)",
                                                "0px 3px 5px -1px rgba(0,0,0,0.2),0px 5px 8px 0px rgba(0,0,0,0.14),0px 1px 14px 0px rgba(0,0,0,0.12)",
                                                "0px 3px 5px -1px rgba(0,0,0,0.2),0px 6px 10px 0px rgba(0,0,0,0.14),0px 1px 18px 0px rgba(0,0,0,0.12)",
                                                "0px 4px 5px -2px rgba(0,0,0,0.2),0px 7px 10px 1px rgba(0,0,0,0.14),0px 2px 16px 1px rgba(0,0,0,0.12)",
                                                "0px 5px 5px -3px rgba(0,0,0,0.2),0px 8px 10px 1px rgba(0,0,0,0.14),0px 3px 14px 2px rgba(0,0,0,0.12)",
                                                "0px 5px 6px -3px rgba(0,0,0,0.2),0px 9px 12px 1px rgba(0,0,0,0.14),0px 3px 16px 2px rgba(0,0,0,0.12)",
                                                "0px 6px 6px -3px rgba(0,0,0,0.2),0px 10px 14px 1px rgba(0,0,0,0.14),0px 4px 18px 3px rgba(0,0,0,0.12)",
                                                "0px 6px 7px -4px rgba(0,0,0,0.2),0px 11px 15px 1px rgba(0,0,0,0.14),0px 4px 20px 3px rgba(0,0,0,0.12)",
                                                "0px 7px 8px -4px rgba(0,0,0,0.2),0px 12px 17px 2px rgba(0,0,0,0.14),0px 5px 22px 4px rgba(0,0,0,0.12)",
                                                "0px 7px 8px -4px rgba(0,0,0,0.2),0px 13px 19px 2px rgba(0,0,0,0.14),0px 5px 24px 4px rgba(0,0,0,0.12)",
                                                "0px 7px 9px -4px rgba(0,0,0,0.2),0px 14px 21px 2px rgba(0,0,0,0.14),0px 5px 26px 4px rgba(0,0,0,0.12)",
                                                "0px 8px 9px -5px rgba(0,0,0,0.2),0px 15px 22px 2px rgba(0,0,0,0.14),0px 6px 28px 5px rgba(0,0,0,0.12)",
                                                "0px 8px 10px -5px rgba(0,0,0,0.2),0px 16px 24px 2px rgba(0,0,0,0.14),0px 6px 30px 5px rgba(0,0,0,0.12)",
                                                "0px 8px 11px -5px rgba(0,0,0,0.2),0px 17px 26px 2px rgba(0,0,0,0.14),0px 6px 32px 5px rgba(0,0,0,0.12)",
                                                "0px 9px 11px -5px rgba(0,0,0,0.2),0px 18px 28px 2px rgba(0,0,0,0.14),0px 7px 34px 6px rgba(0,0,0,0.12)",
                                                "0px 9px 12px -6px rgba(0,0,0,0.2),0px 19px 29px 2px rgba(0,0,0,0.14),0px 7px 36px 6px rgba(0,0,0,0.12)",
                                                "0px 10px 13px -6px rgba(0,0,0,0.2),0px 20px 31px 3px rgba(0,0,0,0.14),0px 8px 38px 7px rgba(0,0,0,0.12)",
                                                "0px 10px 13px -6px rgba(0,0,0,0.2),0px 21px 33px 3px rgba(0,0,0,0.14),0px 8px 40px 7px rgba(0,0,0,0.12)",
                                                "0px 10px 14px -6px rgba(0,0,0,0.2),0px 22px 35px 3px rgba(0,0,0,0.14),0px 8px 42px 7px rgba(0,0,0,0.12)",
                                                "0px 11px 14px -7px rgba(0,0,0,0.2),0px 23px 36px 3px rgba(0,0,0,0.14),0px 9px 44px 8px rgba(0,0,0,0.12)",
                                                "0px 11px 15px -7px rgba(0,0,0,0.2),0px 24px 38px 3px rgba(0,0,0,0.14),0px 9px 46px 8px rgba(0,0,0,0.12)",
                                                "0 5px 5px -3px rgba(0,0,0,.06), 0 8px 10px 1px rgba(0,0,0,.042), 0 3px 14px 2px rgba(0,0,0,.036)"
                                              ]
                                            },
                                            "Typography": {
                                              "Default": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1rem",
                                                "LineHeight": 1.5,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H1": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "4.5rem",
                                                "LineHeight": 1.25,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H2": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "3.75rem",
                                                "LineHeight": 1.2,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H3": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "3rem",
                                                "LineHeight": 1.25,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H4": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "2.25rem",
                                                "LineHeight": 1.22,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H5": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1.875rem",
                                                "LineHeight": 1.27,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "H6": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1.5rem",
                                                "LineHeight": 1.33,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Subtitle1": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1.25rem",
                                                "LineHeight": 1.5,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Subtitle2": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1.125rem",
                                                "LineHeight": 1.56,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Body1": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "1rem",
                                                "LineHeight": 1.5,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Body2": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "0.875rem",
                                                "LineHeight": 1.43,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Button": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 500,
                                                "FontSize": "0.875rem",
                                                "LineHeight": 1.43,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "uppercase"
                                              },
                                              "Caption": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "0.75rem",
                                                "LineHeight": 1.5,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              },
                                              "Overline": {
                                                "FontFamily": [
                                                  "Montserrat",
                                                  "Roboto",
                                                  "Helvetica",
                                                  "Arial",
                                                  "sans-serif"
                                                ],
                                                "FontWeight": 400,
                                                "FontSize": "0.75rem",
                                                "LineHeight": 1.5,
                                                "LetterSpacing": "0.25px",
                                                "TextTransform": "none"
                                              }
                                            },
                                            "LayoutProperties": {
                                              "DefaultBorderRadius": "4px",
                                              "DrawerWidth": null,
                                              "DrawerMiniWidthLeft": "56px",
                                              "DrawerMiniWidthRight": "56px",
                                              "DrawerWidthLeft": "280px",
                                              "DrawerWidthRight": "280px",
                                              "DrawerHeightTop": "320px",
                                              "DrawerHeightBottom": "320px",
                                              "AppbarMinHeight": "64px",
                                              "AppbarHeight": "64px"
                                            },
                                            "ZIndex": {
                                              "Drawer": 1100,
                                              "Popover": 1400,
                                              "AppBar": 1200,
                                              "Dialog": 1300,
                                              "Snackbar": 1500,
                                              "Tooltip": 1600
                                            }
                                          }
                                          """;
}
