/*
 * Gives shared code its image identifiers on Android: every property turns a generated drawable
 * resource id into its decimal string, recomputed on each read, and on Android that string can be
 * parsed back to the int id. Most names form groups: utility types, time categories, chat bubbles
 * and chevrons, contact icons, filter icons and location-detail icons. Filter properties come in
 * Default and Enabled pairs that return the same drawable here, so both states get one image from
 * this class. A few terrain measures have a single icon each, with no pair.
 */
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Droid.Shared.Services
{
    /// <summary>
    /// Every instance returns the same strings, so creating several is harmless.
    /// </summary>
    public class ImageService : IImageService
    {
        /// <summary>
        /// Generated resource ids can change between builds, so these strings only hold within one
        /// build of the app and are not fit to store for later.
        /// </summary>
        public string Electricity => Resource.Drawable.ic_electricity.ToString();

        public string Water => Resource.Drawable.ic_water.ToString();

        /// <summary>
        /// Dryer, WashingMachine, WasteWater and Toilet each map to their own drawable.
        /// </summary>
        public string Dryer => Resource.Drawable.ic_dryer.ToString();

        public string WashingMachine => Resource.Drawable.ic_washing_machine.ToString();

        public string WasteWater => Resource.Drawable.ic_waste_water.ToString();

        public string Toilet => Resource.Drawable.ic_toilet.ToString();

        public string Transit => Resource.Drawable.ic_transit.ToString();

        public string Other => Resource.Drawable.ic_other.ToString();

        /// <summary>
        /// TimeHarbor maps to the ic_time_port drawable, while camping and other each have their
        /// own.
        /// </summary>
        public string TimeHarbor => Resource.Drawable.ic_time_port.ToString();

        public string TimeCamping => Resource.Drawable.ic_time_camping.ToString();

        public string TimeOther => Resource.Drawable.ic_time_other.ToString();

        public string SaldoImage => Resource.Drawable.saldo_image.ToString();

        public string Rental => Resource.Drawable.ic_rental.ToString();

        /// <summary>
        /// Red and black variants of the chat bubble and of the right chevron are separate
        /// drawables, while the up and down chevrons exist only in black.
        /// </summary>
        public string ChatBubbleRed => Resource.Drawable.ic_chat_colored.ToString();

        public string ChatBubbleBlack => Resource.Drawable.ic_chat.ToString();

        /// <summary>
        /// ApiChat reuses the notifications drawable rather than a chat bubble.
        /// </summary>
        public string ApiChat => Resource.Drawable.ic_notifications.ToString();

        public string ChevronRightRed => Resource.Drawable.ic_chevron_right_colored.ToString();

        public string ChevronRightBlack => Resource.Drawable.ic_chevron_right.ToString();

        public string ChevronBlackUp => Resource.Drawable.ic_keyboard_arrow_up.ToString();

        public string ChevronBlackDown => Resource.Drawable.ic_keyboard_arrow_down.ToString();

        /// <summary>
        /// Email and Phone resolve to the same ids as LocationDetailEmail and LocationDetailPhone
        /// below, so the strings compare equal.
        /// </summary>
        public string Email => Resource.Drawable.ic_mail.ToString();

        public string Phone => Resource.Drawable.ic_phone.ToString();

        /// <summary>
        /// From here on, Default and Enabled give identical strings for each filter, so comparing
        /// them cannot tell the two states apart; filter drawables are also separate from the
        /// utility icons of the same name, such as ic_filter_water against ic_water.
        /// </summary>
        public string FilterShowerDefault => Resource.Drawable.ic_filter_shower.ToString();

        public string FilterShowerEnabled => Resource.Drawable.ic_filter_shower.ToString();

        public string FilterDogsAllowedDefault => Resource.Drawable.ic_filter_dogsallowed.ToString();

        public string FilterDogsAllowedEnabled => Resource.Drawable.ic_filter_dogsallowed.ToString();

        public string FilterDischargeWasteWaterDefault => Resource.Drawable.ic_filter_disposewastewater.ToString();

        public string FilterDischargeWasteWaterEnabled => Resource.Drawable.ic_filter_disposewastewater.ToString();

        public string FilterDischargeCassetteToiletDefault => Resource.Drawable.ic_filter_dischargecassettetoilet.ToString();

        public string FilterDischargeCassetteToiletEnabled => Resource.Drawable.ic_filter_dischargecassettetoilet.ToString();

        public string FilterWheelchairFriendlyDefault => Resource.Drawable.ic_filter_wheelchair.ToString();

        public string FilterWheelchairFriendlyEnabled => Resource.Drawable.ic_filter_wheelchair.ToString();

        public string FilterElectricityDefault => Resource.Drawable.ic_filter_electricity.ToString();

        public string FilterElectricityEnabled => Resource.Drawable.ic_filter_electricity.ToString();

        public string FilterToiletDefault => Resource.Drawable.ic_filter_toilet.ToString();

        public string FilterToiletEnabled => Resource.Drawable.ic_filter_toilet.ToString();

        public string FilterTrashCanDefault => Resource.Drawable.ic_filter_trash.ToString();

        public string FilterTrashCanEnabled => Resource.Drawable.ic_filter_trash.ToString();

        public string FilterWaterDefault => Resource.Drawable.ic_filter_water.ToString();

        public string FilterWaterEnabled => Resource.Drawable.ic_filter_water.ToString();

        public string FilterWifiDefault => Resource.Drawable.ic_filter_wifi.ToString();

        public string FilterWifiEnabled => Resource.Drawable.ic_filter_wifi.ToString();

        public string FilterGassAccesDefault => Resource.Drawable.ic_filter_gas.ToString();

        public string FilterGassAccesEnabled => Resource.Drawable.ic_filter_gas.ToString();

        public string FilterOtherDefault { get; }

        public string FilterOtherEnabled { get; }

        public string FilterLaundryDefault => Resource.Drawable.ic_filter_laundry.ToString();

        public string FilterLaundryEnabled => Resource.Drawable.ic_filter_laundry.ToString();

        public string FilterTransitDefault { get; }

        public string FilterTransitEnabled { get; }

        public string FilterRentalDefault { get; }

        public string FilterRentalEnabled { get; }

        public string FilterDryerDefault { get; }

        public string FilterDryerEnabled { get; }

        /// <summary>
        /// Terrain filter pairs, like the others, share one drawable per pair.
        /// </summary>
        public string FilterTerrainEnclosedDefault => Resource.Drawable.ic_filter_terrain_enclosed.ToString();

        public string FilterTerrainEnclosedEnabled => Resource.Drawable.ic_filter_terrain_enclosed.ToString();

        public string FilterTerrainIlluminatedDefault => Resource.Drawable.ic_filter_terrain_illuminated.ToString();

        public string FilterTerrainIlluminatedEnabled => Resource.Drawable.ic_filter_terrain_illuminated.ToString();

        public string FilterTerrainHardenedDefault => Resource.Drawable.ic_filter_terrain_hardened.ToString();

        public string FilterTerrainHardenedEnabled => Resource.Drawable.ic_filter_terrain_hardened.ToString();

        public string FilterTerrainGrassHardenedDefault => Resource.Drawable.ic_filter_terrain_grasshardened.ToString();

        public string FilterTerrainGrassHardenedEnabled => Resource.Drawable.ic_filter_terrain_grasshardened.ToString();

        public string FilterTerrainGrassDefault => Resource.Drawable.ic_filter_terrain_grass.ToString();

        public string FilterTerrainGrassEnabled => Resource.Drawable.ic_filter_terrain_grass.ToString();

        /// <summary>
        /// Surrounding filters use ic_filter_surrounding_* drawables, except Other, which uses
        /// ic_filter_surroundings_other.
        /// </summary>
        public string FilterSurroundingGroceryStoresDefault => Resource.Drawable.ic_filter_surrounding_grocerystore.ToString();

        public string FilterSurroundingGroceryStoresEnabled => Resource.Drawable.ic_filter_surrounding_grocerystore.ToString();

        public string FilterSurroundingRestaurantsDefault => Resource.Drawable.ic_filter_surrounding_restaurant.ToString();

        public string FilterSurroundingRestaurantsEnabled => Resource.Drawable.ic_filter_surrounding_restaurant.ToString();

        public string FilterSurroundingHikingDefault => Resource.Drawable.ic_filter_surrounding_hiking.ToString();

        public string FilterSurroundingHikingEnabled => Resource.Drawable.ic_filter_surrounding_hiking.ToString();

        public string FilterSurroundingOtherDefault => Resource.Drawable.ic_filter_surroundings_other.ToString();

        public string FilterSurroundingOtherEnabled => Resource.Drawable.ic_filter_surroundings_other.ToString();

        /// <summary>
        /// The sport-facilities drawable is named without the ic_ prefix used by its neighbours.
        /// </summary>
        public string FilterSurroundingSportFacilitiesDefault => Resource.Drawable.filter_surrounding_sportfacilities.ToString();

        public string FilterSurroundingSportFacilitiesEnabled => Resource.Drawable.filter_surrounding_sportfacilities.ToString();

        /// <summary>
        /// These three terrain measures have one property each instead of a Default/Enabled pair.
        /// </summary>
        public string FilterTerrainMaxPlaces => Resource.Drawable.ic_filter_terrain_maxspots.ToString();

        public string FilterTerrainMaxLength => Resource.Drawable.ic_filter_terrain_maxlength.ToString();

        public string FilterTerrainMaxStay => Resource.Drawable.ic_filter_terrain_maxstayduration.ToString();

        /// <summary>
        /// For location details, Address uses the home drawable and Website uses the earth
        /// drawable, while Phone and Email repeat the contact icons above.
        /// </summary>
        public string LocationDetailAddress => Resource.Drawable.ic_home.ToString();

        public string LocationDetailPhone => Resource.Drawable.ic_phone.ToString();

        public string LocationDetailEmail => Resource.Drawable.ic_mail.ToString();

        public string LocationDetailWebsite => Resource.Drawable.ic_earth.ToString();
    }
}
