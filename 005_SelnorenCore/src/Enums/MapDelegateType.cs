namespace Selnoren.Core.Enums
{
    /// <summary>
    /// What a map message asks the map view to do.
    /// </summary>
    public enum MapDelegateType
    {
        AnimateInfoOption,
        CenterAnnotations,
        CenterUserLocation,
        Collapse,
        CurrentLocation,
        InitializeAnnotations,
        LocationDetail,
        Pan,
        RemoveAllMarkers,
        SearchArea,
        TableUpdate,
        UpdateMarkers,
        Zoom,
        ZoomInToLocationWithGps
    }
}
