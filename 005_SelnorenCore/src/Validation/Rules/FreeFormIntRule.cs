/*
 * Accepts a string that int.TryParse reads as zero or more. For example, "0" and "42" pass, while
 * "-1", "1.5", empty text or text beyond the int range fail.
 */
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
   public class FreeFormIntRule : IValidationRule<string>
   {
      public string ValidationMessage { get; set; }

      public bool Check(string value)
      {
         if (string.IsNullOrEmpty(value))
         {
            return false;
         }

         var valid = int.TryParse(value, out var tmpInt);
         if (valid && tmpInt >= 0)
         {
            return true;
         }

         return false;
      }
   }
}
