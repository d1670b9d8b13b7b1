// Stand-in for SinKien.IBAN4Net (working replacement): a BIC is checked by its format: 4 letters for the bank, the
// 2-letter ISO code of a known country, 2 letters or digits for the location and an optional 3 for the branch.
// An invalid BIC throws BicFormatException.
using System;
using System.Text.RegularExpressions;

namespace SinKien.IBAN4Net
{
    public static class BicUtils
    {
        static readonly Regex Format = new Regex("^[A-Z]{4}(?<country>[A-Z]{2})[A-Z0-9]{2}([A-Z0-9]{3})?$");

        public static void ValidateBIC(string bic)
        {
            if (bic == null)
                throw new BicFormatException("Null can't be a valid BIC.");

            var match = Format.Match(bic);
            if (!match.Success)
                throw new BicFormatException($"'{bic}' is not a valid BIC: expected 4 letters, 2 letters of a country, 2 letters or digits and optionally 3 more.");

            var country = match.Groups["country"].Value;
            if (CountryCode.GetCountryCode(country) == null)
                throw new BicFormatException($"'{bic}' is not a valid BIC: '{country}' is no known country code.");
        }
    }

    public class BicFormatException : Exception
    {
        public BicFormatException(string message)
            : base(message)
        {
        }
    }
}
