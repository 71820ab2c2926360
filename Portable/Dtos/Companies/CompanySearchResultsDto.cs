/*
 * Wraps company search results in a list that starts empty.
 */
using System.Collections.Generic;

namespace Portable.Dtos.Companies;

public class CompanySearchResultsDto
{
    public List<CompanySearchResultDto> CompanySearchResultDtos { get; set; } = new();
}
