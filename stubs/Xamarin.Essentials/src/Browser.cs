// Stand-in for Xamarin.Essentials (plain device stand-in): prints the page the phone's browser would open. As the real
// one, the string is made a Uri first, so a value that is no absolute address throws.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.Out.WriteLine($"[browser] {new Uri(uri).AbsoluteUri}");
            return Task.CompletedTask;
        }
    }
}
