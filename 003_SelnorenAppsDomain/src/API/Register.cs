/*
 * Collects registration input in public fields: platform, phone with its country and validation
 * codes, personal and address details, IBAN and BIC, password, accepted terms version, currency,
 * and the auto-collection and prepaid choices. None of the fields carries a JSON attribute.
 */
namespace Selnoren.Apps.Domain.API
{
    public class Register
    {
        public PlatformObject Platform;

        public string PhoneCountryCode;

        public string PhoneNumber;
        
        public string ValidationCode;

        public string FirstName;

        public string LastName;

        public string Gender;

        public string Address;

        public string Address2;

        public string ZipCode;

        public string City;

        public string Country;

        public string Email;

        public string Iban;

        public string Bic;

        public string Password;

        public string TcVersion;

        public string Currency;

        public bool AutoCollection;

        public bool Prepaid;
    }
}
