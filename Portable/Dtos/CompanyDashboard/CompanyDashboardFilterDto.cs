/*
 * Date range for the company dashboard, as a UTC start and end.
 */
using System;

namespace Portable.Dtos.CompanyDashboard;

public class CompanyDashboardFilterDto
{
    public DateTime StartDateUtc { get; set; }
    public DateTime EndDateUtc { get; set; }
}
