/*
 * Accepts a decimal number from 1 to 200 inclusive. Commas are replaced with dots and the text is
 * parsed in invariant culture, so "1,5" and "1.5" both read as 1.5. Empty or unparsable text
 * fails.
 */
using System.Globalization;
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
    public class ObjectLengthRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (!float.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var tmpInt))
            {
                return false;
            }

            return tmpInt >= 1 && tmpInt <= 200;
        }
    }
}
