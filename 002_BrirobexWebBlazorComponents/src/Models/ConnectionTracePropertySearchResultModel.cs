/*
 * A property search hit for connection tracing: an id pair, name, address and the label of the
 * industry id. ToString gives a display label through a fallback chain. Equality and the hash code
 * both use the id, name and address and ignore IndustryIdName.
 */
using Portable.Dtos.Monitor;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Models;

public class ConnectionTracePropertySearchResultModel : IEquatable<ConnectionTracePropertySearchResultModel>
{
    public MovementPropertyIdDto? IdDto { get; set; }
    public string? Name { get; set; }
    public string? Address { get; set; }
    public string? IndustryIdName { get; set; }

    public ConnectionTracePropertySearchResultModel(MovementPropertyIdDto? propertyIdDto, string? industryIdName)
    {
        IdDto = propertyIdDto;
        IndustryIdName = industryIdName;
    }

    /// <summary>
    /// Builds the id from the text DTO's Brirobex id and the separately passed industry id value. A
    /// null text DTO leaves BrirobexId, Name and Address null.
    /// </summary>
    public ConnectionTracePropertySearchResultModel(PropertyTextDto? propertyTextDto, string? industryIdName, string? industryIdValue) : this(
        new MovementPropertyIdDto
        {
            BrirobexId = propertyTextDto?.Id,
            IndustryId = industryIdValue,
        },
        industryIdName)
    {
        Name = propertyTextDto?.Name;
        Address = propertyTextDto?.Address;
    }

    /// <summary>
    /// Display falls back in order: name, industry id, address, Brirobex id, and finally an empty
    /// string.
    /// </summary>
    public override string ToString()
    {
        if (!string.IsNullOrWhiteSpace(Name))
        {
            return Name;
        }

        if (!string.IsNullOrWhiteSpace(IdDto?.IndustryId))
        {
            return $"{IdDto?.IndustryId}";
        }

        if (!string.IsNullOrWhiteSpace(Address))
        {
            return Address;
        }

        if (IdDto?.BrirobexId is not null)
        {
            return $"{Resource.Brirobex} {Resource.Id}: {IdDto?.BrirobexId}";
        }

        return "";
    }

    public bool Equals(ConnectionTracePropertySearchResultModel? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        // Compares ids through MovementPropertyIdDto's own Equals, so two instances with equal
        // values count as equal only if that type defines value equality.
        return Equals(IdDto, other.IdDto) && Name == other.Name && Address == other.Address;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((ConnectionTracePropertySearchResultModel)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(IdDto, Name, Address);
    }
}
