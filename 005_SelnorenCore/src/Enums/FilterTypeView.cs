namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Group of filters shown in the filter dialog.
    /// </summary>
    public enum FilterTypeView
    {
        Facilities,
        Surroundings,
        Terrain
    }
}
