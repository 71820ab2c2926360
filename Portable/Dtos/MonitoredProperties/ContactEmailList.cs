/*
 * Wraps a list of contact email strings in one object.
 */
using System.Collections.Generic;

namespace Portable.Dtos.MonitoredProperties;

public class ContactEmailList
{
    public List<string> ContactEmails { get; set; }
}
