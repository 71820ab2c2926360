using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace BriroBex.Portable.Common.Attributes;

/// <summary>
/// A description read from a string resource at the time it is asked for, so it follows the current UI
/// culture. The resource type is a generated resource class with a static ResourceManager property.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LocalizedDescriptionAttribute : DescriptionAttribute
{
    private readonly string _resourceKey;
    private readonly ResourceManager _resourceManager;

    public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
    {
        _resourceKey = resourceKey;
        _resourceManager = (ResourceManager)resourceType
            .GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?
            .GetValue(null);
    }

    /// <summary>
    /// The resource text, or the key itself when the resource has no such entry.
    /// </summary>
    public override string Description => _resourceManager?.GetString(_resourceKey) ?? _resourceKey;
}
