using System;

namespace BriroBex.Portable.Common.Utils;

public class DateTimeProvider : IDateTimeProvider
{
    /// <summary>
    /// The current local time.
    /// </summary>
    public DateTime GetNow() => DateTime.Now;
}
