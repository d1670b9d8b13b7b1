// Stand-in for Xamarin.Essentials (plain device stand-in): the phone's position is read from the environment variable
// SELNOREN_DEVICE_LOCATION ("lat,lng", invariant culture) at each call; unset means no known position (null).
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public const string Variable = "SELNOREN_DEVICE_LOCATION";

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceLocation());

        static Location DeviceLocation()
        {
            var value = Environment.GetEnvironmentVariable(Variable);
            if (string.IsNullOrWhiteSpace(value))
                return null;

            var parts = value.Split(',');
            return new Location(
                double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }
    }
}
