/*
 * Builds the row list for a location search screen: first a header bound to the map view model
 * given at construction, then one item per location. Like the other adapters, it rebuilds
 * Definitions from ItemsSource and then rebinds the whole list.
 */
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;
using Syretia.BuildingBlocks.Mobile.Droid.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.Models;
using MvvmCross;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using static System.Net.Mime.MediaTypeNames;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Enums;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2
{
    public class SearchLocationsDefinitionAdapter : DefinitionBaseAdapter
    {
        /// <summary>
        /// Data for the header row; the same object is reused on every rebuild.
        /// </summary>
        readonly LocationMapViewModel _locationMapViewModel;
        public SearchLocationsDefinitionAdapter(IMvxAndroidBindingContext bindingContext, LocationMapViewModel locationMapViewModel) : base(bindingContext)
        {
            _locationMapViewModel = locationMapViewModel;
        }

        protected override void InitializeDefinitions()
        {
            Definitions.Clear();

            if (ItemsSource == null)
            {
                NotifyDataSetChanged();
                return;
            }
            // The header is added whenever a source exists, so an empty source still shows it as
            // the only row.
            Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationSearchHeader, _locationMapViewModel));
            foreach (var row in ItemsSource)
            {
                if (row != null)
                {
                    // Only LocationModel rows are shown. Other types and null entries are skipped
                    // without error.
                    switch (row)
                    {
                        
                         case LocationModel state:
                             Definitions.Add(new AdapterDefinitionHolder((int)ViewType.LocationSearchItem, state));
                             break;
                       
                       
                        
                    }
                }

            }
            NotifyDataSetChanged();
        }
    }
}
