/*
 * Plain data for salutations and countries. Country normalizes the phone prefix and builds two
 * display strings from its fields.
 */
namespace Selnoren.Core.Models
{
    public class Salutation
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Country
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string CountryPhoneCode { get; set; }

        public Country()
        {

        }

        public Country(string countryCode, string number, string countryName)
        {
            // A number containing a dash is kept as given, otherwise a plus is prefixed, so "31"
            // becomes "+31". number must not be null.
            CountryPhoneCode = number.Contains("-") ? number : $"+{number}";
            CountryCode = countryCode;
            CountryName = countryName;
        }

        public string DisplayPopup
        {
            get { return $"{CountryName} {CountryPhoneCode}"; }
        }
        public string SmsDisplayInput
        {
            get { return $"{CountryCode} {CountryPhoneCode}"; }
        }
    }
}
