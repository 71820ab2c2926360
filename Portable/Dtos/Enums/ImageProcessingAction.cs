/*
 * What to do with an image: leave it, add or update it, or delete it.
 */
namespace Portable.Dtos.Enums;

public enum ImageProcessingAction
{
    NoChange,
    AddUpdated,
    Delete,
}
