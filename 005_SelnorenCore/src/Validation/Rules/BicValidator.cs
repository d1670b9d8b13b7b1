/*
 * Checks whether a string is a valid BIC with IBAN4Net's BicUtils. Null or empty input fails at
 * once. Otherwise the upper-cased value passes only if ValidateBIC throws nothing, so lower-case
 * input is judged the same way.
 */
using System;
using Selnoren.Core.Extensions;
using Selnoren.Core.Validation.Interfaces;
using SinKien.IBAN4Net;

namespace Selnoren.Core.Validation.Rules
{
    public class BicValidator : IValidationRule<string>
    {
        public string ValidationMessage { get; set; } = nameof(Localization.Strings.BICInvalid).Localize();

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            try
            {
                BicUtils.ValidateBIC(value.ToUpperInvariant());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
  }
}
