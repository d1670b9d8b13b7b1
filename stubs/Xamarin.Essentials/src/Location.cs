// Stand-in for Xamarin.Essentials (working replacement): a position and the great-circle (haversine) distance
// between two positions, in kilometres or miles.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public class Location
    {
        const double EarthRadiusKilometers = 6371.0;
        const double KilometersPerMile = 1.609344;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units) =>
            CalculateDistance(locationStart.Latitude, locationStart.Longitude, locationEnd.Latitude, locationEnd.Longitude, units);

        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            double ToRadians(double degrees) => degrees * Math.PI / 180.0;

            var dLat = ToRadians(latitudeEnd - latitudeStart);
            var dLon = ToRadians(longitudeEnd - longitudeStart);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var kilometers = EarthRadiusKilometers * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            return units == DistanceUnits.Miles ? kilometers / KilometersPerMile : kilometers;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Latitude: {0}, Longitude: {1}", Latitude, Longitude);
    }
}
