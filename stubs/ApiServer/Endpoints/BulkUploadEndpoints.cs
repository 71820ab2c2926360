// Stand-in back end: system maintenance's bulk upload of properties from a CSV file (columns Name, Address and an
// optional Boundary in GeoJSON) that a company owns or is linked to, with a report per upload, and the preprocessing of such a file, which
// adds the location (Latitude, Longitude) of each address from the boundaries the store holds; and the bulk upload of users
// (columns FirstName, LastName, Email, PhoneNumber), each registered as a user without a password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.VisualBasic.FileIO;
using Portable.Dtos;
using Portable.Dtos.BulkUpload;

namespace ApiServer.Endpoints;

public static class BulkUploadEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/system-maintenance/bulk-upload", async (HttpContext context) =>
        {
            var dto = await Api.Body<BulkUploadDto>(context.Request);
            lock (store.Lock)
            {
                if (!SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var rows = Rows(dto?.NewFileData);
                if (store.FindCompany(dto?.CompanyId) == null || rows == null)
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                var report = new StringBuilder("Row,Name,Result\n");
                for (var i = 0; i < rows.Count; i++)
                {
                    report.Append($"{i + 2},{Csv(rows[i].GetValueOrDefault("name"))},{Csv(Upload(store, dto, rows[i]))}\n");
                }
                var name = string.IsNullOrWhiteSpace(dto.Name) ? $"upload-{store.BulkUploadReports.Count + 1}" : dto.Name.Trim();
                store.BulkUploadReports[$"{name}-report.csv"] = report.ToString();
                return Api.Ok(true);
            }
        });

        app.MapPost("api/system-maintenance/bulk-upload-users", async (HttpContext context) =>
        {
            var dto = await Api.Body<UserBulkUploadDto>(context.Request);
            return Admin<UserBulkUploadStatDto>(store, context, () =>
            {
                var rows = Rows(dto?.NewFileData);
                if (rows == null)
                {
                    return Api.BadRequest<UserBulkUploadStatDto>(ErrorCode.Unknown);
                }
                var stats = new UserBulkUploadStatDto();
                for (var i = 0; i < rows.Count; i++)
                {
                    var error = Register(store, rows[i]);
                    if (error == null)
                    {
                        stats.UsersAdded++;
                    }
                    else
                    {
                        stats.Errors.Add($"Row {i + 2}: {error}");
                    }
                }
                return Api.Ok(stats);
            });
        });

        app.MapGet("api/system-maintenance/bulk-upload/reports", (HttpContext context) => Admin<BulkUploadReportFilenamesDto>(store, context, () =>
            Api.Ok(new BulkUploadReportFilenamesDto { Filenames = store.BulkUploadReports.Keys.ToList() })));

        app.MapGet("api/system-maintenance/bulk-upload/reports/{fileName}", (HttpContext context, string fileName) => Admin<FileDto>(store, context, () =>
            File(store.BulkUploadReports, fileName)));

        app.MapPost("api/system-maintenance/preprocess", async (HttpContext context) =>
        {
            var dto = await Api.Body<PreprocessDto>(context.Request);
            return Admin<bool>(store, context, () =>
            {
                var rows = Rows(dto?.NewFileData);
                if (rows == null || string.IsNullOrWhiteSpace(dto.Name))
                {
                    return Api.BadRequest<bool>(ErrorCode.Unknown);
                }
                var output = new StringBuilder("Name,Address,IsPublic,Latitude,Longitude\n");
                foreach (var row in rows)
                {
                    var location = store.LocationOfAddress(row.GetValueOrDefault("address"));
                    output.Append($"{Csv(row.GetValueOrDefault("name"))},{Csv(row.GetValueOrDefault("address"))},{dto.IsPublic},{location?.Latitude},{location?.Longitude}\n");
                }
                store.PreprocessedFiles[$"{dto.Name.Trim()}.csv"] = output.ToString();
                return Api.Ok(true);
            });
        });

        app.MapGet("api/system-maintenance/preprocess/zipnames", (HttpContext context) => Admin<List<string>>(store, context, () =>
            Api.Ok(store.PreprocessedFiles.Keys.ToList())));

        app.MapPost("api/system-maintenance/preprocess/download", async (HttpContext context) =>
        {
            var fileName = await Api.Body<string>(context.Request);
            return Admin<FileDto>(store, context, () => File(store.PreprocessedFiles, fileName));
        });
    }

    /// <summary>Adds one row's property to the company, or links the company to the stored property of that name and address.</summary>
    private static string Upload(Store store, BulkUploadDto dto, Dictionary<string, string> row)
    {
        var name = row.GetValueOrDefault("name");
        var address = row.GetValueOrDefault("address");
        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(address))
        {
            return "Skipped: a name and an address are required";
        }
        if (dto.ConnectionType is CompanyFarmConnectionType.Owned or CompanyFarmConnectionType.Owner)
        {
            var boundary = row.GetValueOrDefault("boundary");
            return $"Created property {store.AddProperty(dto.CompanyId, name, address, string.IsNullOrWhiteSpace(boundary) ? null : boundary, null, null, null).Id}";
        }
        var existing = store.Properties.FirstOrDefault(p => !p.IsDeleted && string.Equals(p.Name, name.Trim(), StringComparison.OrdinalIgnoreCase)
            && string.Equals(p.Address, address.Trim(), StringComparison.OrdinalIgnoreCase));
        if (existing == null)
        {
            return "Skipped: no property has this name and address";
        }
        if (existing.OwningCompanyId != dto.CompanyId && !existing.ManagingCompanyIds.Contains(dto.CompanyId))
        {
            existing.ManagingCompanyIds.Add(dto.CompanyId);
        }
        return $"Linked property {existing.Id}";
    }

    /// <summary>
    /// Registers one row's user as registration does (a valid email no one has, a first and a last name), without a
    /// password: they log in by an emailed link. Null when registered, else why not.
    /// </summary>
    private static string Register(Store store, Dictionary<string, string> row)
    {
        var email = row.GetValueOrDefault("email")?.Trim();
        var firstName = row.GetValueOrDefault("firstname")?.Trim();
        var lastName = row.GetValueOrDefault("lastname")?.Trim();
        if (!AccountEndpoints.IsValidEmail(email))
        {
            return $"\"{email}\" is not a valid email address";
        }
        if (store.FindUser(email) != null)
        {
            return $"{email} is already registered";
        }
        if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
        {
            return $"{email} needs a first and a last name";
        }
        var phone = row.GetValueOrDefault("phonenumber")?.Trim();
        store.AddPreUser(email, firstName, lastName, string.IsNullOrEmpty(phone) ? null : phone);
        return null;
    }

    /// <summary>The file's rows by lower-case column name, or null when it has no header row.</summary>
    internal static List<Dictionary<string, string>> Rows(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return null;
        }
        using var parser = new TextFieldParser(new MemoryStream(data)) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true };
        parser.SetDelimiters(",");
        var header = parser.ReadFields()?.Select(h => h.Trim().ToLowerInvariant()).ToArray();
        if (header == null)
        {
            return null;
        }
        var rows = new List<Dictionary<string, string>>();
        while (!parser.EndOfData)
        {
            var fields = parser.ReadFields() ?? Array.Empty<string>();
            rows.Add(header.Select((h, i) => (h, v: i < fields.Length ? fields[i] : null)).GroupBy(x => x.h).ToDictionary(g => g.Key, g => g.First().v));
        }
        return rows;
    }

    private static IResult File(Dictionary<string, string> files, string fileName) =>
        fileName != null && files.TryGetValue(fileName, out var text)
            ? Api.Ok(new FileDto { FileName = fileName, Bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) })
            : Api.NotFound<FileDto>();

    private static IResult Admin<T>(Store store, HttpContext context, Func<IResult> answer)
    {
        lock (store.Lock)
        {
            return SystemMaintenanceEndpoints.HasRole(store, context, UserRoleType.SystemAdmin)
                ? answer()
                : Api.Fail<T>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
        }
    }

    private static string Csv(string value) => value == null ? "" : "\"" + value.Replace("\"", "\"\"") + "\"";
}
