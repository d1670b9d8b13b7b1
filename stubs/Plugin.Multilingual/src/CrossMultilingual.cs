// Stand-in for Plugin.Multilingual (working replacement): CrossMultilingual.Current hands out one IMultilingual whose
// CurrentCultureInfo is the culture the app's texts are read in. Only the members the app calls.
using System;
using System.Globalization;
using System.Threading;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
    }

    public static class CrossMultilingual
    {
        static readonly Lazy<IMultilingual> implementation = new Lazy<IMultilingual>(() => new Multilingual(), LazyThreadSafetyMode.PublicationOnly);

        public static IMultilingual Current => implementation.Value;
    }

    class Multilingual : IMultilingual
    {
        public CultureInfo CurrentCultureInfo
        {
            get => CultureInfo.CurrentUICulture;
            set
            {
                CultureInfo.CurrentUICulture = value;
                CultureInfo.CurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
            }
        }
    }
}
