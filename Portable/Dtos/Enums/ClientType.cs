namespace Portable.Dtos.Enums;

/// <summary>
/// Which client sends a request; sent in the ClientType header.
/// </summary>
public enum ClientType
{
    Web
}
