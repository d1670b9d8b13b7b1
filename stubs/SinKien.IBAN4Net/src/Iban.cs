// Stand-in for SinKien.IBAN4Net (working replacement): an IBAN and its parts, handed on to IbanNet for the checks
// and the country's layout. Only the members the app calls.
namespace SinKien.IBAN4Net
{
    public class Iban
    {
        readonly IbanNet.Iban iban;

        Iban(IbanNet.Iban iban) => this.iban = iban;

        /// <summary>
        /// Throws IbanFormatException when the value is no valid IBAN.
        /// </summary>
        public static Iban CreateInstance(string iban) => new Iban(IbanUtils.Parse(iban));

        public string GetBankCode() => iban.BankIdentifier;

        public CountryCodeEntry GetCountryCode() => new CountryCodeEntry(iban.Country.TwoLetterISORegionName);

        public override string ToString() => iban.ToString();
    }
}
