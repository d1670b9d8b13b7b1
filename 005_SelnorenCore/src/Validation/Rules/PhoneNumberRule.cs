/*
 * Accepts only strings made entirely of ASCII digits, at least one. For example, "0612" passes,
 * while text with a plus sign, spaces or dashes fails. Empty input fails before the regex runs,
 * and any exception from the regex also counts as invalid.
 */
using System;
using System.Text.RegularExpressions;
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
    public class PhoneNumberRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            try
            {
                var regex = new Regex(@"^([0-9]{1,})$");
                
                return regex.Match(value).Success;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
