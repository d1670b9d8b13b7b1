/*
 * Holds a minimum length for a validation rule over T, set once through the constructor;
 * ValidationMessage is left for the caller to assign.
 */
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
    public partial class MinLengthRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        private readonly int _minLength;

        public MinLengthRule(int minLength)
        {
            _minLength = minLength;
        }
    }
}
