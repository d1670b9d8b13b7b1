using System.Collections.Generic;

namespace Selnoren.Core.Extensions
{
    public static class IbanUtil
    {
        /// <summary>
        /// BICs of Dutch banks by the bank code in the IBAN (its four letters after the check
        /// digits).
        /// </summary>
        private static readonly Dictionary<string, string> DutchBics = new Dictionary<string, string>
        {
            { "ABNA", "ABNANL2A" },
            { "ASNB", "ASNBNL21" },
            { "BUNQ", "BUNQNL2A" },
            { "FVLB", "FVLBNL22" },
            { "INGB", "INGBNL2A" },
            { "KNAB", "KNABNL2H" },
            { "RABO", "RABONL2U" },
            { "RBRB", "RBRBNL21" },
            { "SNSB", "SNSBNL2A" },
            { "TRIO", "TRIONL2U" }
        };

        /// <summary>
        /// Null when the bank code is not known.
        /// </summary>
        public static string GetBic(string bankCode)
        {
            return bankCode != null && DutchBics.TryGetValue(bankCode.ToUpperInvariant(), out var bic) ? bic : null;
        }
    }
}
