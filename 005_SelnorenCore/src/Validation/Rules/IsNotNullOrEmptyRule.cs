/*
 * Fails on null for any T. Strings also fail when empty or whitespace only. Any non-null value
 * that is not a string passes, so a value type such as 0 passes.
 */
using Selnoren.Core.Extensions;
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
   public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
   {
      public string ValidationMessage { get; set; }= nameof(Localization.Strings.CannotBeEmpty).Localize();

      public bool Check(T value)
      {
         if (value == null)
         {
            return false;
         }

         var valueAsString = value as string;

         if (valueAsString == null)
         {
            return true;
         }
         return !string.IsNullOrWhiteSpace(valueAsString);
      }
   }
}
