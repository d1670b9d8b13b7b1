// Stand-in for Xamarin.Essentials (plain device stand-in): the app's name and version as plain values; opening the
// app's settings page prints a line to the console.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => "com.selnoren.walstroom";

        public static string Name => "Selnoren Walstroom";

        public static string VersionString => "1.0.0";

        public static string BuildString => "1";

        public static void ShowSettingsUI() => Console.Out.WriteLine($"[settings] {PackageName}");
    }
}
