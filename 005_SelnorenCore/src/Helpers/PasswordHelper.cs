using System.Drawing;
using System.Linq;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;

namespace Selnoren.Core.Helpers
{
    public static class PasswordHelper
    {
        /// <summary>
        /// Counts the kinds of characters used: lower case, upper case, digits and others. One kind
        /// is Weak, two Good, three Strong and all four VeryStrong.
        /// </summary>
        public static PasswordStrength CheckPasswordStrength(string password)
        {
            var kinds = 0;

            if (password.Any(char.IsLower))
                kinds++;
            if (password.Any(char.IsUpper))
                kinds++;
            if (password.Any(char.IsDigit))
                kinds++;
            if (password.Any(c => !char.IsLetterOrDigit(c)))
                kinds++;

            switch (kinds)
            {
                case 4:
                    return PasswordStrength.VeryStrong;
                case 3:
                    return PasswordStrength.Strong;
                case 2:
                    return PasswordStrength.Good;
                default:
                    return PasswordStrength.Weak;
            }
        }

        public static Color GetStrengthColor(PasswordStrength strength)
        {
            switch (strength)
            {
                case PasswordStrength.VeryStrong:
                    return Color.Green;
                case PasswordStrength.Strong:
                    return Color.YellowGreen;
                case PasswordStrength.Good:
                    return Color.Orange;
                default:
                    return Color.Red;
            }
        }

        /// <summary>
        /// The texts are looked up under the member names Weak, Good, Strong and VeryStrong.
        /// </summary>
        public static string GetStrengthText(PasswordStrength strength)
        {
            return strength.ToString().Localize();
        }
    }
}
