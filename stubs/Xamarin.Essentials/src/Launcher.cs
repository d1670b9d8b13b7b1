// Stand-in for Xamarin.Essentials (plain device stand-in): every address counts as openable; opening one prints it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(true);

        public static Task OpenAsync(string uri)
        {
            Console.Out.WriteLine($"[launcher] {uri}");
            return Task.CompletedTask;
        }
    }
}
