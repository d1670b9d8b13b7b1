using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PhoneNumbers;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;

namespace Selnoren.Core.Helpers
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// Every country the system knows that has a telephone code, sorted by name. With a
        /// separator, the Netherlands comes first, then a "--" row that cannot be picked, then the
        /// full list.
        /// </summary>
        public static List<Country> GetCountryList(bool withSeparator)
        {
            var phoneNumberUtil = PhoneNumberUtil.GetInstance();

            var countries = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(culture => new RegionInfo(culture.Name))
                .Where(region => region.TwoLetterISORegionName.All(char.IsLetter))
                .GroupBy(region => region.TwoLetterISORegionName)
                .Select(group => group.First())
                .Select(region => new { Region = region, PhoneCode = phoneNumberUtil.GetCountryCodeForRegion(region.TwoLetterISORegionName) })
                .Where(x => x.PhoneCode != 0)
                .Select(x => new Country(x.Region.TwoLetterISORegionName, x.PhoneCode.ToString(), x.Region.EnglishName))
                .OrderBy(x => x.CountryName)
                .ToList();

            if (!withSeparator)
            {
                return countries;
            }

            var list = countries.Where(x => x.CountryCode == "NL").ToList();
            list.Add(new Country("--", "--", "----------"));
            list.AddRange(countries);
            return list;
        }

        public static List<Salutation> GetSalutations()
        {
            return new List<Salutation>
            {
                new Salutation { Name = "SalutationMale".Localize(), Value = "MALE" },
                new Salutation { Name = "SalutationFemale".Localize(), Value = "FEMALE" }
            };
        }

        /// <summary>
        /// Stays of one to fourteen days; Value is the number of days.
        /// </summary>
        public static List<StayDuration> GetStayDuration()
        {
            return Enumerable.Range(1, 14)
                .Select(days => new StayDuration { Value = days, Name = $"{days} {(days == 1 ? "Day" : "Days").Localize()}" })
                .ToList();
        }

        /// <summary>
        /// The language's own name for itself, e.g. "Nederlands" for "NL".
        /// </summary>
        public static string GetLocaleName(string code)
        {
            var name = CultureInfo.GetCultureInfo(code).NativeName;
            return char.ToUpper(name[0]) + name.Substring(1);
        }
    }
}
