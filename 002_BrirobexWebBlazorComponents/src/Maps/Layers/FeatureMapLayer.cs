using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

namespace Brirobex.WebBlazor.Components.Maps.Layers;

public abstract class FeatureMapLayer : MapLayer
{
    private readonly List<Feature> _features = [];

    protected FeatureMapLayer(string id) : base(id)
    {
    }

    public event EventHandler<FeaturesChangedEventArgs> FeaturesChanged;

    public event EventHandler<FeaturePropertyChangedEventArgs> FeatureStateChanged;

    public IReadOnlyList<Feature> Features => _features;

    /// <summary>
    /// Adds a feature to the layer
    /// </summary>
    public void AddFeature(Feature feature)
    {
        AddFeatures([feature]);
    }

    /// <summary>
    /// Adds a range of features to the layer
    /// </summary>
    /// <exception cref="NullReferenceException"></exception>
    public void AddFeatures(List<Feature> features)
    {
        foreach (var feature in features)
        {
            if (feature.Id == null)
            {
                throw new NullReferenceException("Feature must have an id");
            }

            // Copies the id into properties so it travels with the feature's property bag; an
            // existing "id" property is overwritten.
            feature.Properties["id"] = feature.Id;

            _features.Add(feature);
        }

        // Raised once per batch with a snapshot of all features and the added ones, even when the
        // list is empty.
        FeaturesChanged?.Invoke(this, new FeaturesChangedEventArgs(Features.ToList(), features.ToList(), []));
    }

    /// <summary>
    /// Remove a feature from the layer.
    /// </summary>
    public void RemoveFeature(Feature feature)
    {
        RemoveFeatures([feature]);
    }

    /// <summary>
    /// Remove a range of features from the layer.
    /// </summary>
    public void RemoveFeatures(List<Feature> features)
    {
        foreach (var feature in features)
        {
            // Removal uses the list's equality, so only the first matching entry goes; features
            // not present are ignored but still reported as removed.
            _features.Remove(feature);
        }

        FeaturesChanged?.Invoke(this, new FeaturesChangedEventArgs(Features.ToList(), [], features.ToList()));
    }

    /// <summary>
    /// Clear all features from the layer.
    /// </summary>
    public void Clear()
    {
        // Snapshot taken before clearing so listeners receive the removed features.
        var features = Features.ToList();

        _features.Clear();

        FeaturesChanged?.Invoke(this, new FeaturesChangedEventArgs(Features.ToList(), [], features));
    }

    /// <summary>
    /// Sets a property on a feature.
    /// </summary>
    public void SetFeatureProperty(Feature feature, GeoJsonProperty property)
    {
        // Only raises the event; the feature's own properties are not changed here.
        FeatureStateChanged?.Invoke(this, new FeaturePropertyChangedEventArgs(feature, property));
    }
}
