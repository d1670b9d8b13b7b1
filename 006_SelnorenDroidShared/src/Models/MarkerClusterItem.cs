/*
 * Adapts a location model for map clustering: the constructor uses its coordinates as the
 * position, TopLevelName as the title and Name as the snippet, and keeps the model; model and its
 * Location must be non-null.
 */
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Java.Lang;
using Selnoren.Core.Models;

namespace Selnoren.Droid.Shared.Models
{
    public class MarkerClusterItem : Object, IClusterItem
    {
        public LocationModel Model { get; }

        public LatLng Position { get; }

        public string Snippet { get; }

        public string Title { get; }

        public MarkerClusterItem(LocationModel model)
        {
            Model = model;
            Position = new LatLng(model.Location.Latitude, model.Location.Longitude);
            Title = model.TopLevelName;
            Snippet = model.Name;
        }
    }
}
