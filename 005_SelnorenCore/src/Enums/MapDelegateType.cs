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
        ClearLocations,
        Collapse,
        CurrentLocation,
        InitializeAnnotations,
        LocationDetail,
        MoveMarker,
        Pan,
        RemoveAllMarkers,
        SearchArea,
        ShowAreaSearch,
        TableUpdate,
        UpdateMarkers,
        Zoom,
        ZoomInToLocationWithGps,
        ZoomOwnLocation
    }
}
