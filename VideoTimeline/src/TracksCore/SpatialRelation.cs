namespace VideoTimeline.TracksCore
{
    /// <summary>
    /// How a stored item must lie against a filter shape to be enumerated. Contains and Intersects
    /// test the stored item against the filter; Within and IsCentroidInPolygon test the filter
    /// against the item.
    /// </summary>
    public enum SpatialRelation
    {
        C_FullyContains,
        C_Contains,
        C_FullyWithin,
        C_Within,
        C_Intersects,
        C_IsCentroidInPolygon,
        C_Outside,
        C_FullyOutside
    }
}
