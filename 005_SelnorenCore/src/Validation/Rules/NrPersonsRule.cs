/*
 * Accepts a whole-number count from 1 through 16. For example, "1" and "16" pass, while "0", "17",
 * empty text or non-integer text such as "2.5" fail.
 */
using Selnoren.Core.Validation.Interfaces;

namespace Selnoren.Core.Validation.Rules
{
    public class NrPersonsRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (!int.TryParse(value, out var tmpInt))
            {
                return false;
            }

            return !(tmpInt <= 0 || tmpInt > 16);
        }
    }
}
