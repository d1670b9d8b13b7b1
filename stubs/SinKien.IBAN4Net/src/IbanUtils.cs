// Stand-in for SinKien.IBAN4Net (working replacement): IBAN validation handed on to IbanNet; an invalid IBAN throws
// IbanFormatException with IbanNet's reason.
using System;

namespace SinKien.IBAN4Net
{
    public static class IbanUtils
    {
        static readonly IbanNet.IbanValidator Validator = new IbanNet.IbanValidator();

        public static void Validate(string iban) => Parse(iban);

        internal static IbanNet.Iban Parse(string iban)
        {
            if (iban == null)
                throw new IbanFormatException("Null can't be a valid IBAN.");

            var result = Validator.Validate(iban);
            if (!result.IsValid)
                throw new IbanFormatException($"'{iban}' is not a valid IBAN: {result.Error?.ErrorMessage}");

            return new IbanNet.IbanParser(Validator).Parse(iban);
        }
    }

    public class IbanFormatException : Exception
    {
        public IbanFormatException(string message)
            : base(message)
        {
        }
    }
}
