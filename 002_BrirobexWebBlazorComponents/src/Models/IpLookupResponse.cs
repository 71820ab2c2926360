/*
 * Country and Loc strings from an IP lookup reply.
 */
using System.Text.Json.Serialization;

namespace Brirobex.WebBlazor.Components.Models;

public record IpLookupResponse(
    string Country,
    string Loc);
