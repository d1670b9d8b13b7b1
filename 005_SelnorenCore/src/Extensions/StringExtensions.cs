using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using Selnoren.Core.Models.VersionTracking;
using Xamarin.Essentials;

namespace Selnoren.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Looks the key up in the app's texts, in the culture set on Localization.Strings. A key
        /// with no text comes back as it is. Arguments are filled in with string.Format, for
        /// example "BlockConnector".Localize(name).
        /// </summary>
        public static string Localize(this string key, params object[] args)
        {
            var text = Localization.Strings.ResourceManager.GetString(key, Localization.Strings.Culture) ?? key;

            return args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>
        /// Reads "#RRGGBB" (opaque) or "#AARRGGBB".
        /// </summary>
        public static Color ToColor(this string hex)
        {
            var digits = hex.TrimStart('#');
            var argb = int.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            return digits.Length == 6 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
        }

        /// <summary>
        /// The version information of the app with this package name. No store address is set in
        /// the app, so this gives the installed version.
        /// </summary>
        public static Task<Result> GetAppInfoAsync(this string packageName)
        {
            return Task.FromResult(new Result
            {
                BundleId = packageName,
                Version = AppInfo.VersionString
            });
        }
    }
}
