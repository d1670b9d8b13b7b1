// Stand-in for the Android device (the host's part): icons. 006's ImageService returns the ids of its drawables; here
// the same drawables are named. The members 006 leaves unset stay null here too.
using Selnoren.Core.Services.Interfaces;

namespace Selnoren.Host.Services
{
    public class ImageService : IImageService
    {
        public string Electricity => "ic_electricity";

        public string Water => "ic_water";

        public string Dryer => "ic_dryer";

        public string WashingMachine => "ic_washing_machine";

        public string WasteWater => "ic_waste_water";

        public string Toilet => "ic_toilet";

        public string Transit => "ic_transit";

        public string Other => "ic_other";

        public string TimeHarbor => "ic_time_port";

        public string TimeCamping => "ic_time_camping";

        public string TimeOther => "ic_time_other";

        public string SaldoImage => "saldo_image";

        public string Rental => "ic_rental";

        public string ChatBubbleRed => "ic_chat_colored";

        public string ChatBubbleBlack => "ic_chat";

        public string ApiChat => "ic_notifications";

        public string ChevronRightRed => "ic_chevron_right_colored";

        public string ChevronRightBlack => "ic_chevron_right";

        public string ChevronBlackUp => "ic_keyboard_arrow_up";

        public string ChevronBlackDown => "ic_keyboard_arrow_down";

        public string Email => "ic_mail";

        public string Phone => "ic_phone";

        public string FilterShowerDefault => "ic_filter_shower";

        public string FilterShowerEnabled => "ic_filter_shower";

        public string FilterDogsAllowedDefault => "ic_filter_dogsallowed";

        public string FilterDogsAllowedEnabled => "ic_filter_dogsallowed";

        public string FilterDischargeWasteWaterDefault => "ic_filter_disposewastewater";

        public string FilterDischargeWasteWaterEnabled => "ic_filter_disposewastewater";

        public string FilterDischargeCassetteToiletDefault => "ic_filter_dischargecassettetoilet";

        public string FilterDischargeCassetteToiletEnabled => "ic_filter_dischargecassettetoilet";

        public string FilterWheelchairFriendlyDefault => "ic_filter_wheelchair";

        public string FilterWheelchairFriendlyEnabled => "ic_filter_wheelchair";

        public string FilterElectricityDefault => "ic_filter_electricity";

        public string FilterElectricityEnabled => "ic_filter_electricity";

        public string FilterToiletDefault => "ic_filter_toilet";

        public string FilterToiletEnabled => "ic_filter_toilet";

        public string FilterTrashCanDefault => "ic_filter_trash";

        public string FilterTrashCanEnabled => "ic_filter_trash";

        public string FilterWaterDefault => "ic_filter_water";

        public string FilterWaterEnabled => "ic_filter_water";

        public string FilterWifiDefault => "ic_filter_wifi";

        public string FilterWifiEnabled => "ic_filter_wifi";

        public string FilterGassAccesDefault => "ic_filter_gas";

        public string FilterGassAccesEnabled => "ic_filter_gas";

        public string FilterOtherDefault { get; }

        public string FilterOtherEnabled { get; }

        public string FilterLaundryDefault => "ic_filter_laundry";

        public string FilterLaundryEnabled => "ic_filter_laundry";

        public string FilterTransitDefault { get; }

        public string FilterTransitEnabled { get; }

        public string FilterRentalDefault { get; }

        public string FilterRentalEnabled { get; }

        public string FilterDryerDefault { get; }

        public string FilterDryerEnabled { get; }

        public string FilterTerrainEnclosedDefault => "ic_filter_terrain_enclosed";

        public string FilterTerrainEnclosedEnabled => "ic_filter_terrain_enclosed";

        public string FilterTerrainIlluminatedDefault => "ic_filter_terrain_illuminated";

        public string FilterTerrainIlluminatedEnabled => "ic_filter_terrain_illuminated";

        public string FilterTerrainHardenedDefault => "ic_filter_terrain_hardened";

        public string FilterTerrainHardenedEnabled => "ic_filter_terrain_hardened";

        public string FilterTerrainGrassHardenedDefault => "ic_filter_terrain_grasshardened";

        public string FilterTerrainGrassHardenedEnabled => "ic_filter_terrain_grasshardened";

        public string FilterTerrainGrassDefault => "ic_filter_terrain_grass";

        public string FilterTerrainGrassEnabled => "ic_filter_terrain_grass";

        public string FilterSurroundingGroceryStoresDefault => "ic_filter_surrounding_grocerystore";

        public string FilterSurroundingGroceryStoresEnabled => "ic_filter_surrounding_grocerystore";

        public string FilterSurroundingRestaurantsDefault => "ic_filter_surrounding_restaurant";

        public string FilterSurroundingRestaurantsEnabled => "ic_filter_surrounding_restaurant";

        public string FilterSurroundingHikingDefault => "ic_filter_surrounding_hiking";

        public string FilterSurroundingHikingEnabled => "ic_filter_surrounding_hiking";

        public string FilterSurroundingOtherDefault => "ic_filter_surroundings_other";

        public string FilterSurroundingOtherEnabled => "ic_filter_surroundings_other";

        public string FilterSurroundingSportFacilitiesDefault => "filter_surrounding_sportfacilities";

        public string FilterSurroundingSportFacilitiesEnabled => "filter_surrounding_sportfacilities";

        public string FilterTerrainMaxPlaces => "ic_filter_terrain_maxspots";

        public string FilterTerrainMaxLength => "ic_filter_terrain_maxlength";

        public string FilterTerrainMaxStay => "ic_filter_terrain_maxstayduration";

        public string LocationDetailAddress => "ic_home";

        public string LocationDetailPhone => "ic_phone";

        public string LocationDetailEmail => "ic_mail";

        public string LocationDetailWebsite => "ic_earth";
    }
}
