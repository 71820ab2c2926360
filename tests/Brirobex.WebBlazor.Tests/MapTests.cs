/*
 * Tests the map features over properties whose boundary is the fixed square from PropertyTests.
 * These are locations of interest drawn on a property, polygon validation, address lookup, the
 * boundary route and the property map export. The local helpers turn longitude-latitude pairs into
 * GeoJSON features. ToModel and ToCreateDto convert between the client's DTOs and models on the
 * way out and back.
 */
using System.Linq;
using System.Threading.Tasks;
using BriroBex.Portable.Common.DataEnums;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Client.Services.Property;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Portable.Dtos.FarmContent;
using Xunit;

namespace Brirobex.WebBlazor.Tests;

public class MapTests
{
    /// <summary>
    /// Each pair is [longitude, latitude], the order GeoJSON writes, and is swapped into Position's
    /// latitude-then-longitude arguments. All the points form one ring of one polygon.
    /// </summary>
    private static Feature Shape(params double[][] lngLats) =>
        new(new Polygon(new[] { new LineString(lngLats.Select(p => (IPosition)new Position(p[1], p[0]))) }));

    /// <summary>
    /// The ring's first and last points are equal, which closes it. AnOpenRingIsNotAValidPolygon
    /// uses a ring that is not closed.
    /// </summary>
    private static readonly Feature Paddock = Shape(new[] { 174.05, -41.05 }, new[] { 174.1, -41.05 }, new[] { 174.1, -41.1 }, new[] { 174.05, -41.05 });

    private static LocationOfInterestDto Location(string name, Feature shape) =>
        new() { Name = name, Location = shape, Color = "#C0FF00", Type = LocationOfInterestType.Paddock };

    [Fact]
    public async Task LocationsOfInterestAreDrawnSavedChangedAndDeletedOnTheirProperty()
    {
        using var h = new ClientHarness();
        await PropertyTests.LogInWithCompany(h, "Map Farms");
        var properties = new PropertyService(h.HttpService, h.ErrorService, h.UserService);
        var river = await PropertyTests.AddProperty(properties, "River Farm");
        var hill = await PropertyTests.AddProperty(properties, "Hill Farm");
        var service = new LocationsOfInterestService(h.HttpService, h.ErrorService);

        var top = (await service.CreateLocationOfInterest(river, Location("Top paddock", Paddock).ToModel())).Content;
        await service.CreateLocationOfInterest(river, Location("Shed", Paddock).ToModel());
        var changed = Location("Top paddock north", Paddock);
        changed.Id = top.Id;
        Assert.Equal("Top paddock north", (await service.UpdateLocationOfInterest(river, top.Id, changed.ToModel())).Content.Name);

        var saved = await service.GetLocationsOfInterest(river);
        // The results are converted back to create DTOs so that name, type and boundary are read
        // in the form the editor uses.
        var read = saved.Select(l => l.ToCreateDto()).ToList();
        Assert.Equal(new[] { "Top paddock north", "Shed" }, read.Select(l => l.Name));
        Assert.Equal(LocationOfInterestType.Paddock, read[0].Type);
        // The stored boundary comes back wrapped in a GeometryCollection that holds the single
        // polygon.
        Assert.IsType<Polygon>(Assert.Single(((GeometryCollection)read[0].Boundary.Geometry).Geometries));
        Assert.Empty(await service.GetLocationsOfInterest(hill));

        Assert.True(await service.DeleteLocationOfInterest(river, top.Id));
        // The Shed belongs to River Farm, so deleting it through Hill Farm returns false and
        // leaves it in place.
        Assert.False(await service.DeleteLocationOfInterest(hill, saved[1].Id.Value));
        Assert.Equal("Shed", (await service.GetLocationsOfInterest(river)).Single().ToCreateDto().Name);
    }

    [Fact]
    public async Task AnOpenRingIsNotAValidPolygon()
    {
        using var h = new ClientHarness();
        await PropertyTests.LogInWithCompany(h, "Map Farms");
        var river = await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "River Farm");
        var service = new LocationsOfInterestService(h.HttpService, h.ErrorService);

        // The last point (174.0, -41.1) differs from the first, so the ring is not closed and the
        // server refuses it without storing anything.
        var open = Shape(new[] { 174.05, -41.05 }, new[] { 174.1, -41.05 }, new[] { 174.1, -41.1 }, new[] { 174.0, -41.1 });
        var response = await service.CreateLocationOfInterest(river, Location("Pond", open).ToModel());

        Assert.NotEmpty(response.ErrorCodes);
        Assert.Empty(await service.GetLocationsOfInterest(river));
    }

    [Fact]
    public async Task TheBoundaryEditorFindsAddressesAndBoundariesOfStoredProperties()
    {
        using var h = new ClientHarness();
        await PropertyTests.LogInWithCompany(h, "Map Farms");
        await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "River Farm");
        var locations = new LocationService(h.HttpService, h.ErrorService);

        // AddProperty gives the address "River Farm Road". This lower-case query with a trailing
        // space still finds it, at the centre of the boundary square (-41.1, 174.1).
        var found = await locations.GetLocationFromAddress("river farm road ", null, null);
        Assert.Equal((-41.1, 174.1), (found.Latitude, found.Longitude));
        Assert.Null(await locations.GetLocationFromAddress("1 Nowhere Street", -41, 174));

        // The point (-41.1, 174.1) lies inside the square that spans latitudes -41.0 to -41.2.
        // Latitude -42 lies outside it and yields no features.
        var inside = await h.HttpService.Get<FeatureCollection>("linz/boundary?lat=-41.1&lng=174.1");
        Assert.IsType<Polygon>(Assert.Single(inside.Content.Features).Geometry);
        Assert.Empty((await h.HttpService.Get<FeatureCollection>("linz/boundary?lat=-42&lng=174.1")).Content.Features);
    }

    [Fact]
    public async Task ThePropertyMapPlacesEachPropertyAtItsBoundary()
    {
        using var h = new ClientHarness();
        await PropertyTests.LogInWithCompany(h, "Map Farms");
        await PropertyTests.AddProperty(new PropertyService(h.HttpService, h.ErrorService, h.UserService), "River Farm");

        var csv = (await h.HttpService.Get<string>("system-maintenance/property-map")).Content.Split('\n');

        Assert.Equal("PropertyId,Name,Company,Latitude,Longitude", csv[0]);
        // Row one is the header. The property row starts with its id, so only its end is compared,
        // and its text fields are quoted.
        Assert.EndsWith(",\"River Farm\",\"Map Farms\",-41.1,174.1", csv[1]);
    }
}
