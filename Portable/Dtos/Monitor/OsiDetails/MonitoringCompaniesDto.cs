/*
 * Wraps a list of monitoring companies.
 */
using System.Collections.Generic;
using Portable.Dtos.Companies;

namespace Portable.Dtos.Monitor.OsiDetails;

public class MonitoringCompaniesDto
{
    public List<MonitoringCompanyDto> MonitoringCompanies { get; set; }
}
