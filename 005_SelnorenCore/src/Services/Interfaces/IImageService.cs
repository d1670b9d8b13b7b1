/*
 * Declares read-only image strings the core refers to: service icons, chat bubbles, chevrons,
 * contact icons, filter icons and location-detail icons. Most filter icons come as a Default and
 * Enabled pair, so the two states of one filter are two separate strings.
 */
namespace Selnoren.Core.Services.Interfaces
{
    public interface IImageService
    {
        /// <summary>
        /// One string per service or facility kind; the three Time entries split time-based
        /// services into harbor, camping and other.
        /// </summary>
        string Electricity { get; }
        string TimeHarbor { get; }
        string TimeOther { get; }
        string TimeCamping { get; }
        string Water { get; }
        string Dryer { get; }
        string Other { get; }
        string WashingMachine { get; }
        string WasteWater { get; }
        string Toilet { get; }
        string Transit { get; }
        string Rental { get; }

        /// <summary>
        /// Single string, with no Default or Enabled variant.
        /// </summary>
        string SaldoImage { get; }

        /// <summary>
        /// Red and black variants of one chat bubble; a caller picks the colour by choosing the
        /// property.
        /// </summary>
        string ChatBubbleRed { get; }
        string ChatBubbleBlack { get; }

        string ApiChat { get; }

        /// <summary>
        /// Chevrons come in red and black pointing right, but only black pointing up or down.
        /// </summary>
        string ChevronRightRed { get; }
        string ChevronRightBlack { get; }
        string ChevronBlackUp { get; }
        string ChevronBlackDown { get; }

        /// <summary>
        /// Contact icons; the LocationDetail group below has its own Phone and Email strings.
        /// </summary>
        string Email { get; }
        string Phone { get; }

        /// <summary>
        /// Each facility filter has a Default and an Enabled string, so adding a filter means
        /// adding both properties here and supplying both in every implementation.
        /// </summary>
        string FilterShowerDefault { get; }
        string FilterShowerEnabled { get; }
        string FilterDogsAllowedDefault { get; }
        string FilterDogsAllowedEnabled { get; }
        string FilterDischargeWasteWaterDefault { get; }
        string FilterDischargeWasteWaterEnabled { get; }
        string FilterDischargeCassetteToiletDefault { get; }
        string FilterDischargeCassetteToiletEnabled { get; }
        string FilterWheelchairFriendlyDefault { get; }
        string FilterWheelchairFriendlyEnabled { get; }
        string FilterElectricityDefault { get; }
        string FilterElectricityEnabled { get; }
        string FilterToiletDefault { get; }
        string FilterToiletEnabled { get; }
        string FilterTrashCanDefault { get; }
        string FilterTrashCanEnabled { get; }
        string FilterWaterDefault { get; }
        string FilterWaterEnabled { get; }
        string FilterWifiDefault { get; }
        string FilterWifiEnabled { get; }
        string FilterGassAccesDefault { get; }
        string FilterGassAccesEnabled { get; }
        string FilterOtherDefault { get; }
        string FilterOtherEnabled { get; }
        string FilterLaundryDefault { get; }
        string FilterLaundryEnabled { get; }
        string FilterTransitDefault { get; }
        string FilterTransitEnabled { get; }
        string FilterRentalDefault { get; }
        string FilterRentalEnabled { get; }
        string FilterDryerDefault { get; }
        string FilterDryerEnabled { get; }
    
        /// <summary>
        /// Terrain filters follow the same Default and Enabled pairing, five pairs in all.
        /// </summary>
        string FilterTerrainEnclosedDefault { get; }
        string FilterTerrainEnclosedEnabled { get; }
        string FilterTerrainIlluminatedDefault { get; }
        string FilterTerrainIlluminatedEnabled { get; }
        string FilterTerrainHardenedDefault { get; }
        string FilterTerrainHardenedEnabled { get; }
        string FilterTerrainGrassHardenedDefault { get; }
        string FilterTerrainGrassHardenedEnabled { get; }
        string FilterTerrainGrassDefault { get; }
        string FilterTerrainGrassEnabled { get; }

        /// <summary>
        /// Surroundings filters, five pairs in the same pattern.
        /// </summary>
        string FilterSurroundingGroceryStoresDefault { get; }
        string FilterSurroundingGroceryStoresEnabled { get; }
        string FilterSurroundingRestaurantsDefault { get; }
        string FilterSurroundingRestaurantsEnabled { get; }
        string FilterSurroundingHikingDefault { get; }
        string FilterSurroundingHikingEnabled { get; }
        string FilterSurroundingOtherDefault { get; }
        string FilterSurroundingOtherEnabled { get; }
        string FilterSurroundingSportFacilitiesDefault { get; }
        string FilterSurroundingSportFacilitiesEnabled { get; }
        /// <summary>
        /// These three terrain limits have a single string each, with no Enabled variant.
        /// </summary>
        string FilterTerrainMaxPlaces { get; }
        string FilterTerrainMaxLength { get; }
        string FilterTerrainMaxStay { get; }

        /// <summary>
        /// Icons for the address, phone, email and website entries of location details.
        /// </summary>
        string LocationDetailAddress { get; }
        string LocationDetailPhone { get; }
        string LocationDetailEmail { get; }
        string LocationDetailWebsite { get; }
    }
}
