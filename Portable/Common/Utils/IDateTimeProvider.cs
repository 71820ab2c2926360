using System;

namespace BriroBex.Portable.Common.Utils;

/// <summary>
/// The current time, behind an interface so that it can be fixed where needed.
/// </summary>
public interface IDateTimeProvider
{
    DateTime GetNow();
}
