/*
 * Lets per-date records, such as the connection, visit and property counts, expose Date in the
 * same way.
 */
using System;

namespace Portable.Dtos;

public interface IDateDto
{
    DateTime Date { get; }
}
