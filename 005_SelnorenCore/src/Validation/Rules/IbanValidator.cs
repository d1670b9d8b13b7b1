/*
 * Checks an IBAN with IBAN4Net's IbanUtils.Validate on the upper-cased input. Empty input fails.
 * Any exception from the check counts as invalid, so the rule reports only true or false and never
 * the reason.
 */
using System;
using Selnoren.Core.Extensions;
using Selnoren.Core.Validation.Interfaces;
using SinKien.IBAN4Net;

namespace Selnoren.Core.Validation.Rules
{
    public class IbanValidator : IValidationRule<string>
    {
        public string ValidationMessage { get; set; } = nameof(Localization.Strings.IBANInvalid).Localize();

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            try
            {
                IbanUtils.Validate(value.ToUpperInvariant());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
