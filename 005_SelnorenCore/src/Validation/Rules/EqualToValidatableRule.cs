/*
 * Compares a value with the current Value of another ValidatableObject. That Value is read at each
 * Check rather than at construction, so a later edit to the other field changes the outcome. A
 * null value, a null target or a null target Value fails.
 */
using Selnoren.Core.Validation.Interfaces;
using System;

namespace Selnoren.Core.Validation.Rules
{
    public class EqualToValidatableRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        private readonly ValidatableObject<T> _compareTo;

        public EqualToValidatableRule(ValidatableObject<T> compareTo)
        {
            _compareTo = compareTo;
        }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }
            if (_compareTo == null || _compareTo.Value == null)
            {
                return false;
            }
            return _compareTo.Value.Equals(value);
        }
    }
}
