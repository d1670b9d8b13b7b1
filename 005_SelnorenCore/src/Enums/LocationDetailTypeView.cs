namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Tab of the location detail.
    /// </summary>
    public enum LocationDetailTypeView
    {
        Information,
        Services,
        Facilities,
        Reviews
    }
}
