using Selnoren.Apps.Domain.API;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;

namespace Selnoren.Core.Helpers
{
    /// <summary>
    /// Picks image names from the platform's IImageService.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// The location type matters only for time services, which have a harbour, a camping and a
        /// general image. Service types without an image of their own get the Other image.
        /// </summary>
        public static string GetServiceImage(EServiceType serviceType, LocationType locationType)
        {
            var imageService = Mvx.IoCProvider.Resolve<IImageService>();

            switch (serviceType)
            {
                case EServiceType.TIME:
                    switch (locationType)
                    {
                        case LocationType.HARBOR:
                            return imageService.TimeHarbor;
                        case LocationType.CAMPING:
                            return imageService.TimeCamping;
                        default:
                            return imageService.TimeOther;
                    }
                case EServiceType.ELECTRICITY:
                    return imageService.Electricity;
                case EServiceType.WATER:
                    return imageService.Water;
                case EServiceType.WASHING_MACHINE:
                    return imageService.WashingMachine;
                case EServiceType.DRYER:
                    return imageService.Dryer;
                case EServiceType.TOILET:
                    return imageService.Toilet;
                case EServiceType.WASTE_WATER:
                    return imageService.WasteWater;
                case EServiceType.TRANSIT:
                    return imageService.Transit;
                case EServiceType.RENTAL:
                    return imageService.Rental;
                default:
                    return imageService.Other;
            }
        }

        public static string GetSaldoIcon()
        {
            return Mvx.IoCProvider.Resolve<IImageService>().SaldoImage;
        }
    }
}
