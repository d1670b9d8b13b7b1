// Stand-in for SinKien.IBAN4Net (working replacement): the ISO 3166-1 two-letter country codes (and XK, Kosovo, which
// banks use too); entries with the same code are equal.
using System;
using System.Collections.Generic;

namespace SinKien.IBAN4Net
{
    public static class CountryCode
    {
        static readonly HashSet<string> Codes = new HashSet<string>((
            "AD AE AF AG AI AL AM AO AQ AR AS AT AU AW AX AZ " +
            "BA BB BD BE BF BG BH BI BJ BL BM BN BO BQ BR BS BT BV BW BY BZ " +
            "CA CC CD CF CG CH CI CK CL CM CN CO CR CU CV CW CX CY CZ " +
            "DE DJ DK DM DO DZ " +
            "EC EE EG EH ER ES ET " +
            "FI FJ FK FM FO FR " +
            "GA GB GD GE GF GG GH GI GL GM GN GP GQ GR GS GT GU GW GY " +
            "HK HM HN HR HT HU " +
            "ID IE IL IM IN IO IQ IR IS IT " +
            "JE JM JO JP " +
            "KE KG KH KI KM KN KP KR KW KY KZ " +
            "LA LB LC LI LK LR LS LT LU LV LY " +
            "MA MC MD ME MF MG MH MK ML MM MN MO MP MQ MR MS MT MU MV MW MX MY MZ " +
            "NA NC NE NF NG NI NL NO NP NR NU NZ " +
            "OM " +
            "PA PE PF PG PH PK PL PM PN PR PS PT PW PY " +
            "QA " +
            "RE RO RS RU RW " +
            "SA SB SC SD SE SG SH SI SJ SK SL SM SN SO SR SS ST SV SX SY SZ " +
            "TC TD TF TG TH TJ TK TL TM TN TO TR TT TV TW TZ " +
            "UA UG UM US UY UZ " +
            "VA VC VE VG VI VN VU " +
            "WF WS " +
            "XK " +
            "YE YT " +
            "ZA ZM ZW").Split(' ', StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// The entry for a two-letter code, or null when no country has that code.
        /// </summary>
        public static CountryCodeEntry GetCountryCode(string code) =>
            code != null && Codes.Contains(code) ? new CountryCodeEntry(code) : null;
    }

    public class CountryCodeEntry : IEquatable<CountryCodeEntry>
    {
        public CountryCodeEntry(string alpha2) => Alpha2 = alpha2;

        public string Alpha2 { get; }

        public bool Equals(CountryCodeEntry other) => other != null && string.Equals(Alpha2, other.Alpha2, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as CountryCodeEntry);

        public override int GetHashCode() => Alpha2?.GetHashCode() ?? 0;

        public override string ToString() => Alpha2;
    }
}
