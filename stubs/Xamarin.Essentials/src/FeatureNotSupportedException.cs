// Stand-in for Xamarin.Essentials (plain stand-in): the exception a device feature throws when the device lacks it.
// Nothing on this host throws it; callers catch it.
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException()
        {
        }

        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }
}
