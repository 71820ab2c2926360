/*
 * Contract for a company document file with a name and optional expiry date, validated through
 * RequiredStringWithMaxLengthValidator(255).
 */
namespace Brirobex.WebBlazor.Components.Models.Companies;

using System;
using Microsoft.AspNetCore.Components.Forms;
using Brirobex.WebBlazor.Components.Helpers;

internal interface ICompanyDocumentModel
{
    IBrowserFile? File { get; set; }
    string? DocumentName { get; set; }
    DateTime? ExpiryDate { get; set; }

    /// <summary>
    /// True when the validator returns null for DocumentName; as a default interface member it is
    /// reachable only through the interface type.
    /// </summary>
    public bool IsValid => this.GetDocumentNameErrors(this.DocumentName) == null;

    public Func<string?, string?> GetDocumentNameErrors => CommonValidators.RequiredStringWithMaxLengthValidator(255);
}
