// Stand-in for Xamarin.Essentials (plain device stand-in): prints the place the phone's map app would open.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "[map] {0},{1} {2}", location.Latitude, location.Longitude, options?.Name));
            return Task.CompletedTask;
        }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; } = NavigationMode.None;
    }

    public enum NavigationMode
    {
        None,
        Default
    }
}
