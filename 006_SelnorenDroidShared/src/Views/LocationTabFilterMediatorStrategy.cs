/*
 * Labels the filter tabs of a TabLayoutMediator from the location map view model, with positions
 * 0, 1 and 2 showing the facilities, terrain and surroundings labels.
 */
using Google.Android.Material.Tabs;
using Selnoren.Core.ViewModels.Main.Location;
using Java.Lang;

namespace Selnoren.Droid.Shared.Views
{
    public class LocationTabFilterMediatorStrategy : Object, TabLayoutMediator.ITabConfigurationStrategy
    {
        private readonly LocationMapViewModel _locationMapViewModel;

        public LocationTabFilterMediatorStrategy(LocationMapViewModel locationMapViewModel)
        {
            _locationMapViewModel = locationMapViewModel;
        }

        public void OnConfigureTab(TabLayout.Tab p0, int p1)
        {
            // Positions above 2 get no text; facilities comes first here but second in the detail
            // tabs.
            switch (p1)
            {
                case 0:
                    p0.SetText(_locationMapViewModel.FacilitiesLabel);
                    break;
                case 1:
                    p0.SetText(_locationMapViewModel.TerrainLabel);
                    break;
                case 2:
                    p0.SetText(_locationMapViewModel.SurroundingsLabel);
                    break;
            }
        }
    }
}
