namespace Portable.Dtos.Properties;

/// <summary>
/// A reply to a property create or edit, which the back end may answer with errors about
/// properties whose boundaries intersect the one sent.
/// </summary>
public interface IIntersectingPropertiesDto
{
}
