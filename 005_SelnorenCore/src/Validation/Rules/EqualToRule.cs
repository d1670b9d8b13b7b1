/*
 * Passes a value only when it equals the comparison value fixed at construction, using that
 * value's Equals. A null on either side always fails, so two nulls never count as equal.
 */
using Selnoren.Core.Validation.Interfaces;
using System;

namespace Selnoren.Core.Validation.Rules
{
   public class EqualToRule<T> : IValidationRule<T>
   {
      public string ValidationMessage { get; set; }

      private readonly T _compareTo;

      public EqualToRule(T compareTo)
      {
         _compareTo = compareTo;
      }

      public bool Check(T value)
      {
            if (value == null)
            {
                return false;
            }

         if (_compareTo == null)
         {
            return false;
         }
         return _compareTo.Equals(value);
      }
   }
}
