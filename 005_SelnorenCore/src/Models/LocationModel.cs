/*
 * Bindable location item built in one of two ways. It can be a group header made from a top-level
 * name and its list of SimpleLocation entries, or it can be made from a single SimpleLocation
 * whose names, info and id are copied. Name, TopLevelName and Info notify on change. The other
 * properties are fixed at construction, and ClickCommand is assigned afterwards.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Selnoren.Apps.Domain.API;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;

namespace Selnoren.Core.Models
{
    public class LocationModel : BaseModel
    {
        private string _topLevelName;
        private string _name;
        private string _info;

        public string TopLevelName
        {
            get => _topLevelName;
            set
            {
                _topLevelName = value;
                OnPropertyChanged(nameof(TopLevelName));
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Info
        {
            get => _info;
            set
            {
                _info = value;
                OnPropertyChanged(nameof(Info));
            }
        }
        public string ExternalId { get; }
        public Location Location { get; }
        public SimpleLocation SimpleLocation { get; }

        public List<SimpleLocation> Locations { get; }

        public IMvxCommand<LocationModel> ClickCommand { get; set; }

        /// <summary>
        /// In the group form, Name mirrors TopLevelName, and SimpleLocation, Location, ExternalId
        /// and Info stay null.
        /// </summary>
        public LocationModel(string topLevelName, List<SimpleLocation> locations)
        {
            Locations = locations;
            TopLevelName = topLevelName;
            Name = topLevelName;
        }

        public LocationModel(SimpleLocation location)
        {
            this.SimpleLocation = location;
            TopLevelName = location.TopLevelName;
            Name = location.Name;
            Info = location.Info;
            ExternalId = location.ExternalId;

            // A missing coordinate, or both coordinates equal to zero, leaves Location null. (0,
            // 4.9) still yields a Location, since only the case where both are zero is rejected.
            // location.GPS must not be null.
            if (!location.GPS.Latitude.HasValue || !location.GPS.Longitude.HasValue ||
                (location.GPS.Longitude.Value == 0 && location.GPS.Latitude.Value == 0))
                Location = null;
            else
                Location = new Location(location.GPS.Latitude.Value, location.GPS.Longitude.Value);
        }
    }
}
