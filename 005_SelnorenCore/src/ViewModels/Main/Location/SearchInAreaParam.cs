/*
 * Holds an immutable map area for a search, made of a center point and the top-right and
 * bottom-left corners, each as latitude and longitude.
 */
namespace Selnoren.Core.ViewModels.Main.Location
{
    public class SearchInAreaParam
    {
        public LatLng Center { get; }
        public LatLng TopRight { get; }
        public LatLng BottomLeft { get; }

        public SearchInAreaParam(LatLng center, LatLng topRight, LatLng bottomLeft)
        {
            Center = center;
            TopRight = topRight;
            BottomLeft = bottomLeft;

        }
        /// <summary>
        /// Read-only coordinate pair set once through the constructor.
        /// </summary>
        public class LatLng
        {
            public double Lat { get; }
            public double Lng { get; }

            public LatLng(double lat, double lng)
            {
                Lat = lat;
                Lng = lng;
            }
        }

    }
}
