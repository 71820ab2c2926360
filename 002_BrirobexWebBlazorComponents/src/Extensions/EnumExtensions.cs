using System;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Attributes;

namespace Brirobex.WebBlazor.Components.Extensions;

internal static class EnumExtensions
{
    /// <summary>
    /// Gets the <see cref="CssClassAttribute" /> for the given enum
    /// </summary>
    public static string CssClass(this Enum enumValue) =>
        enumValue.GetAttributeOrNull<CssClassAttribute>()?.Class ?? string.Empty;
}
