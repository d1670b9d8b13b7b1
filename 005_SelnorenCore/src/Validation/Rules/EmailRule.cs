/*
 * Accepts an email-like string by regex: word characters, dots or hyphens, then an @, then one
 * domain label of word characters or hyphens, then one or more dot-separated parts of at least two
 * word characters each. Null or empty input fails.
 */
using Selnoren.Core.Extensions;
using Selnoren.Core.Validation.Interfaces;
using System.Text.RegularExpressions;

namespace Selnoren.Core.Validation.Rules
{
   public class EmailRule : IValidationRule<string>
   {
      public string ValidationMessage { get; set; } = nameof(Localization.Strings.InvalidValue).Localize();

      public bool Check(string value)
      {
         if (string.IsNullOrEmpty(value))
         {
            return false;
         }

         var regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
         var match = regex.Match(value);
         return match.Success;
      }
   }
}
