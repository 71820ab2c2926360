using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Mail;
using BriroBex.Portable.Common.Models;

namespace BriroBex.Portable.Common.Utils;

public static class CsvUtils
{
    /// <summary>
    /// A user row needs a first name and a valid email address.
    /// </summary>
    public static CsvValidationModel<UserCsvRow> ValidateUserInviteCsv(List<UserCsvRow> rows) =>
        Validate(rows, row =>
        {
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(row.FirstName))
            {
                errors.Add("First name is missing");
            }

            if (!IsEmail(row.Email))
            {
                errors.Add("Email address is missing or not valid");
            }

            return errors;
        });

    /// <summary>
    /// A property row needs a name or an address, an email address that is valid when given, and either both
    /// coordinates as numbers within range or neither.
    /// </summary>
    public static CsvValidationModel<SuggestedMonitoredPropertyCsvRow> ValidateSuggestedMonitoredPropertyCsv(
        List<SuggestedMonitoredPropertyCsvRow> rows) =>
        Validate(rows, row =>
        {
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(row.PropertyName) && string.IsNullOrWhiteSpace(row.Address))
            {
                errors.Add("Property name and address are both missing");
            }

            if (!string.IsNullOrWhiteSpace(row.Email) && !IsEmail(row.Email))
            {
                errors.Add("Email address is not valid");
            }

            var hasLatitude = !string.IsNullOrWhiteSpace(row.Latitude);
            var hasLongitude = !string.IsNullOrWhiteSpace(row.Longitude);
            if (hasLatitude != hasLongitude
                || (hasLatitude && !IsCoordinate(row.Latitude, 90))
                || (hasLongitude && !IsCoordinate(row.Longitude, 180)))
            {
                errors.Add("Latitude and longitude must both be valid numbers, or both be empty");
            }

            return errors;
        });

    /// <summary>
    /// Sorts the rows by the row check; each error is listed once with the number of rows it occurs in.
    /// </summary>
    private static CsvValidationModel<T> Validate<T>(List<T> rows, Func<T, List<string>> check)
    {
        var model = new CsvValidationModel<T>();
        var errorCounts = new Dictionary<string, int>();
        foreach (var row in rows)
        {
            var errors = check(row);
            if (errors.Count == 0)
            {
                model.ValidRows.Add(row);
                continue;
            }

            model.InvalidRows.Add(row);
            foreach (var error in errors)
            {
                errorCounts[error] = errorCounts.GetValueOrDefault(error) + 1;
            }
        }

        foreach (var (error, count) in errorCounts)
        {
            model.Errors.Add(count == 1 ? $"{error} (1 row)" : $"{error} ({count} rows)");
        }

        return model;
    }

    private static bool IsEmail(string value) =>
        !string.IsNullOrWhiteSpace(value) && MailAddress.TryCreate(value.Trim(), out var address)
                                          && address.Address == value.Trim();

    private static bool IsCoordinate(string value, double limit) =>
        double.TryParse(value, CultureInfo.InvariantCulture, out var number) && Math.Abs(number) <= limit;
}
