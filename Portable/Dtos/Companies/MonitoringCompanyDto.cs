/*
 * A company with an approval flag and the name, company and UTC date of whoever turned it on.
 */
using System;

namespace Portable.Dtos.Companies;

public class MonitoringCompanyDto
{
    public long CompanyId { get; set; }
    public string Name { get; set; }
    public bool Approved { get; set; }
    public string TurnedOnByName { get; set; }
    public string TurnedOnByCompany { get; set; }
    public DateTime TurnedOnByDate { get; set; }
}
