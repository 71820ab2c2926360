/*
 * Holds a status banner's title, body and the UTC time it expires.
 */
using System;

namespace Portable.Dtos;

public class StatusBannerMessageDto
{
    public string Title { get; set; }
    public string Body { get; set; }
    public DateTime ExpiryTimeUtc { get; set; }
}
