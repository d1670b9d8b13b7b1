/*
 * Gives each tab of a TabLayoutMediator its label from the location map view model: positions 0, 1
 * and 2 get the information, facilities and services labels.
 */
using Google.Android.Material.Tabs;
using Selnoren.Core.ViewModels.Main.Location;
using Java.Lang;

namespace Selnoren.Droid.Shared.Views
{
    public class LocationTabDetailMediatorStrategy : Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        private readonly LocationMapViewModel _locationMapViewModel;

        public LocationTabDetailMediatorStrategy(LocationMapViewModel locationMapViewModel)
        {
            _locationMapViewModel = locationMapViewModel;
        }

        public void OnConfigureTab(TabLayout.Tab p0, int p1)
        {
            // Any other position gets no text, and each tab keeps the label value read when it is
            // configured.
            switch (p1)
            {
                case 0:
                    p0.SetText(_locationMapViewModel.InformationLabel);
                    break;
                case 1:
                    p0.SetText(_locationMapViewModel.FacilitiesLabel);
                    break;
                case 2:
                    p0.SetText(_locationMapViewModel.ServicesLabel);
                    break;
            }
        }
    }
}
