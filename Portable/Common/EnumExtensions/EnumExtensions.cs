using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using BriroBex.Portable.Common.Extensions;

namespace BriroBex.Portable.Common.EnumExtensions;

public static class EnumExtensions
{
    /// <summary>
    /// The attribute of the given type on the enum value's field, or null when it has none. For a value with
    /// several names the first name carrying the attribute counts.
    /// </summary>
    public static T GetAttributeOrNull<T>(this Enum value) where T : Attribute
    {
        if (value is null)
        {
            return null;
        }

        return value.GetType()
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(field => Equals(field.GetValue(null), value))
            .Select(field => field.GetCustomAttribute<T>(false))
            .FirstOrDefault(attribute => attribute != null);
    }

    /// <summary>
    /// The text to show for an enum value: its (localized) description attribute, otherwise its name made
    /// readable, e.g. FireExtinguisher gives "Fire extinguisher". A null value gives an empty text.
    /// </summary>
    public static string GetLocalizedDescription(this Enum value)
    {
        if (value is null)
        {
            return string.Empty;
        }

        return value.GetAttributeOrNull<DescriptionAttribute>()?.Description ?? value.ToString().PascalToReadable();
    }

    /// <summary>
    /// The text to show for an optional enum value; no value gives an empty text.
    /// </summary>
    public static string GetLocalizedDescription<T>(this T? value) where T : struct, Enum =>
        value.HasValue ? value.Value.GetLocalizedDescription() : string.Empty;

    /// <summary>
    /// The full text for an enum value; enum values carry one description, so this is that description.
    /// </summary>
    public static string GetLocalizedDescriptionFull(this Enum value) => value.GetLocalizedDescription();

    /// <summary>
    /// The same text as <see cref="GetLocalizedDescription"/>.
    /// </summary>
    public static string GetDescriptionFromEnumValue(this Enum value) => value.GetLocalizedDescription();
}
