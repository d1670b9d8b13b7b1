// Stand-in for Xamarin.Essentials (working replacement): the console host has one thread that counts as the main
// thread, so work handed to it runs inline.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => true;

        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
