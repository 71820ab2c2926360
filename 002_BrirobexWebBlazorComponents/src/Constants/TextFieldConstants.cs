namespace Brirobex.WebBlazor.Components.Constants;

/// <summary>
/// These values are in milliseconds, so the long interval waits about three times as long as the
/// regular one before firing.
/// </summary>
public static class TextFieldConstants
{
    /// <summary>
    ///     The number of milliseconds used as the interval for debouncing.
    /// </summary>
    public const int RegularDebounceInterval = 300;

    /// <summary>
    /// Use this one for inputs where firing on every short pause would trigger too much work, such
    /// as remote searches.
    /// </summary>
    public const int LongDebounceInterval = 1000;
}
