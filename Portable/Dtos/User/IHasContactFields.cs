/*
 * Declares no members, so implementing it adds no requirement beyond the type itself.
 */
namespace Portable.Dtos.User;

public interface IHasContactFields
{
}
