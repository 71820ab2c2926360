/*
 * Helpers over Blazor's NavigationManager for going home, reading the current path relative to the
 * base URI, and parsing query-string values into typed results. The query helpers re-parse the
 * current Uri with QueryHelpers.ParseQuery on every call, so they reflect the address at the
 * moment of the call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace Brirobex.WebBlazor.Components.Extensions;

public static class NavigationManagerExtensions
{
    public static void NavigateToHome(this NavigationManager navManager)
    {
        navManager.NavigateTo("/");
    }

    public static string UriWithoutBase(this NavigationManager navManager)
    {
        // Replaces the base URI with a slash, e.g. base "site/app/" and Uri "site/app/a/b" give
        // "/a/b"; any query string stays attached.
        return navManager.Uri.Replace(navManager.BaseUri, "/");
    }

    public static string[] RelativeUriSegments(this NavigationManager navManager)
    {
        var segments = navManager.UriWithoutBase().Trim('/').Split('/');
        // Splitting an empty string yields one empty segment, so the root path is turned into an
        // empty array instead.
        if (segments.Length == 1 && segments[0] == string.Empty)
        {
            // No path, just domain restore empty array
            segments = [];
        }
        return segments;
    }

    internal static string ClearQueryParams(this NavigationManager navManager)
    {
        // NavigationManager.uri includes query string so this cuts it off
        var absoluteUri = navManager.ToAbsoluteUri(navManager.Uri);
        // GetLeftPart with Path keeps scheme, host and path, dropping both query and fragment.
        return absoluteUri.GetLeftPart(UriPartial.Path);
    }

    public static bool TryGetQueryParamValue<T>(this NavigationManager navManager, string key, out T value)
    {
        var queryParams = QueryHelpers.ParseQuery(navManager.ToAbsoluteUri(navManager.Uri).Query);
        if (!queryParams.TryGetValue(key, out var queryValues))
        {
            value = default;
            return false; // No query param with that key name
        }

        // A repeated key such as ?id=1&id=2 throws rather than picking one value; the list variant
        // below handles that case.
        if (queryValues.Count > 1) throw new InvalidCastException("Multiple values are not supported. Use GetQueryParamValues.");

        var rawValue = queryValues.First();
        if (String.IsNullOrWhiteSpace(rawValue))
        {
            value = default;
            return false; // Provided value was empty or whitespace
        }

        // Enum.Parse cannot target Nullable<T>, so nullable enums are parsed against their
        // underlying enum type; an unknown name throws rather than returning false.
        if (Nullable.GetUnderlyingType(typeof(T))?.IsEnum == true)
        {
            var targetType = Nullable.GetUnderlyingType(typeof(T));
            if (targetType == null)
            {
                value = default;
                return false; // Generic was nullable, but underlying type was somehow null, abort.
            }
            
            value = (T)Enum.Parse(targetType, rawValue);
            return true;
        }

        // Non-enum types convert to the underlying type of a nullable T, e.g. int? with "5" yields
        // 5; a value that cannot convert throws.
        value = typeof(T).IsEnum
            ? (T)Enum.Parse(typeof(T), rawValue)
            : (T)Convert.ChangeType(queryValues[0], Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        return true;
    }

    public static bool TryGetQueryParamValueList<T>(this NavigationManager navManager, string key, out IEnumerable<T> value)
    {
        var queryParams = QueryHelpers.ParseQuery(navManager.ToAbsoluteUri(navManager.Uri).Query);
        if (!queryParams.TryGetValue(key, out var queryValues))
        {
            value = null;
            return false; // No query param with that key name
        }

        if (queryValues.Count < 1)
        {
            value = null;
            return false;
        }

        // Blank values are skipped and conversion is deferred until enumeration; Any() converts
        // only up to the first value, so a bad value later in the list throws when the caller
        // enumerates further.
        value = queryValues
            .Where(rawValue => !string.IsNullOrWhiteSpace(rawValue))
            .Select(rawValue =>
            {
                return typeof(T).IsEnum
                    ? (T)Enum.Parse(typeof(T), rawValue)
                    : (T)Convert.ChangeType(rawValue, typeof(T));
            });
                                  
        return value.Any();
    }
}
