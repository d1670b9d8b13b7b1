/*
 * The members carry implicit values 0 to 19 in declaration order, which is alphabetical.
 */
namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Facility, terrain and surrounding filters of the location map.
    /// </summary>
    public enum FilterOptions
    {
        /// <summary>
        /// This is value 0. Inserting a member anywhere shifts every later value, which changes the
        /// meaning of any stored number.
        /// </summary>
        DischargeCassetteToilet,
        DischargeWasteWater,
        DogsAllowed,
        Electricity,
        GasAcces,
        Laundry,
        Shower,
        Sport,
        SurroundingGroceryStores,
        SurroundingRestaurants,
        TerrainEnclosed,
        TerrainGrass,
        TerrainGrassHardened,
        TerrainHardened,
        TerrainIlluminated,
        Toilet,
        TrashCan,
        Water,
        WheelchairFriendly,
        Wifi
    }
}
