/*
 * Builds Mapbox style expressions as nested object lists: the first element is the operator name
 * and the rest are its operands, so each list serializes to the JSON array form Mapbox expects.
 * The simple builders (boolean, equality, negation, sum, case, match, property and feature-state
 * lookups) are composed by the later helpers into opacity, hover and selection colour rules. No
 * state is shared, and each call returns a new list.
 */
namespace Brirobex.WebBlazor.Components.InteropWrappers.Mapbox;

/// <summary>
/// Expression creator for Mapbox
/// </summary>
internal static class MapboxExpressions
{
    // Logic

    public static List<Object> Boolean(Object value, params Object[] fallbackValues)
    {
        // Any fallback values follow the tested value in argument order, giving for example
        // ["boolean", value, false].
        var result = new List<Object>
        {
            "boolean"
        };

        result.Add(value);
        foreach (var fallbackValue in fallbackValues)
        {
            result.Add(fallbackValue);
        }

        return result;
    }

    public static List<Object> Equal(Object firstValue, Object secondValue)
    {
        var result = new List<Object>
        {
            "=="
        };

        result.Add(firstValue);
        result.Add(secondValue);

        return result;
    }

    public static List<Object> Not(Object value)
    {
        var result = new List<Object>
        {
            "!"
        };

        result.Add(value);

        return result;
    }

    public static List<Object> Sum(params Object[] values)
    {
        var result = new List<Object>
        {
            "+"
        };

        foreach (var value in values)
        {
            result.Add(value);
        }

        return result;
    }

    // Decision

    public static List<Object> Case(Object defaultValue, params (Object filter, Object value)[] cases)
    {
        var result = new List<Object>
        {
            "case"
        };

        // SelectMany flattens each (filter, value) tuple into two consecutive operands, so two
        // cases produce ["case", f1, v1, f2, v2, default]; the default is appended after the pairs
        // because it must be last.
        var casePairs = cases.SelectMany(c =>
        {
            var result = new List<Object>();

            result.Add(c.filter);
            result.Add(c.value);

            return result;
        });

        foreach (var casePair in casePairs)
        {
            result.Add(casePair);
        }

        result.Add(defaultValue);

        return result;
    }

    public static List<Object> Match(Object input, Object fallbackValue, params (object filter, object value)[] cases)
    {
        // Built in the order input, label/output pairs, fallback; for example Match(x, false,
        // ("a", true)) gives ["match", x, "a", true, false].
        var result = new List<Object>
        {
            "match"
        };

        // Input

        result.Add(input);

        // Cases

        var casePairs = cases.SelectMany(c =>
        {
            var result = new List<Object>();

            result.Add(c.filter);
            result.Add(c.value);

            return result;
        });

        foreach (var casePair in casePairs)
        {
            result.Add(casePair);
        }

        // Fallback

        result.Add(fallbackValue);

        return result;
    }

    // Lookup

    public static List<Object> GetProperty(string propertyName)
    {
        var result = new List<Object>
        {
            "get",
            propertyName
        };

        return result;
    }

    /// <summary>
    /// Reads runtime feature state by name rather than a stored feature property.
    /// </summary>
    public static List<Object> GetFeatureState(string stateName)
    {
        var result = new List<Object>
        {
            "feature-state",
            stateName
        };

        return result;
    }

    /// <summary>
    /// Compares the feature's geometry type with the enum name, so Polygon yields ["==",
    /// ["geometry-type"], "Polygon"].
    /// </summary>
    public static List<Object> IsGeometryType(GeoJSON.Net.GeoJSONObjectType type) => MapboxExpressions.Equal(new List<Object>
    {
        "geometry-type"
    }, type.ToString());

        /// <summary>
        /// Each state becomes a boolean test with fallback false, so an unset state counts as
        /// false; OpacityForState(0.5, ("hover", 0.8)) gives ["case", ["boolean", ["feature-state",
        /// "hover"], false], 0.8, 0.5].
        /// </summary>
        public static List<Object> OpacityForState(double defaultOpacity, params (string State, double Opacity)[] stateOpacities) =>
MapboxExpressions.Case(defaultOpacity, stateOpacities.Select(kvp =>
((Object)MapboxExpressions.Boolean(MapboxExpressions.GetFeatureState(kvp.State), false), (Object)kvp.Opacity)
).ToArray());

/// <summary>
/// Optimize the hover effect by using feature state for hover (instead of explicitly passing in feature IDs to compare against, which could get quite long)
/// </summary>
public static List<Object> IncreaseOpacityForHover(double hoverOpacityIncrease, string featureOpacityName) => MapboxExpressions.Case(
    MapboxExpressions.GetProperty(featureOpacityName),
    (MapboxExpressions.Boolean(MapboxExpressions.GetFeatureState("hover"), false), MapboxExpressions.Sum(hoverOpacityIncrease, MapboxExpressions.GetProperty(featureOpacityName))));

/// <summary>
/// Selected features keep their own "color" property; all others get the fixed hex colour.
/// </summary>
public static List<Object> UnfocusedIfNotSelectedExpression() => MapboxExpressions.Case("#F5F6F8", ((MapboxExpressions.Boolean(MapboxExpressions.GetFeatureState("selected"), false), MapboxExpressions.GetProperty("color"))));
}
