using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// Builds a relative address with a query string, e.g. "login?returnUrl=%2Fdashboard&amp;email=a%40b.c".
/// Values are written with ToString (enum values by name, true and false in lower case) and escaped.
/// </summary>
public class UrlStringBuilder
{
    private readonly string _path;
    private readonly List<(string Name, string Value)> _parameters = [];

    public UrlStringBuilder(string path)
    {
        _path = path;
    }

    public UrlStringBuilder AddQueryParam(string name, object value)
    {
        _parameters.Add((name, value is bool flag ? (flag ? "true" : "false") : value?.ToString() ?? string.Empty));
        return this;
    }

    /// <summary>
    /// Adds the parameter only when the condition holds.
    /// </summary>
    public UrlStringBuilder AddQueryParamIf(string name, object value, bool condition) =>
        condition ? AddQueryParam(name, value) : this;

    /// <summary>
    /// Adds the parameter once per value, e.g. "statuses=New&amp;statuses=Completed", only when the condition
    /// holds.
    /// </summary>
    public UrlStringBuilder AddQueryParamListIf(string name, IEnumerable values, bool condition)
    {
        if (condition)
        {
            foreach (var value in values)
            {
                AddQueryParam(name, value);
            }
        }

        return this;
    }

    public string Build() =>
        _parameters.Count == 0
            ? _path
            : _path + "?" + string.Join("&", _parameters.Select(p =>
                $"{Uri.EscapeDataString(p.Name)}={Uri.EscapeDataString(p.Value)}"));
}
