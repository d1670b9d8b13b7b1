// Stand-in for Xamarin.Essentials (plain device stand-in): prints the number the phone's dialer would open. A null or
// blank number throws ArgumentNullException, which the callers catch.
using System;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));

            Console.Out.WriteLine($"[phone] {number}");
        }
    }
}
