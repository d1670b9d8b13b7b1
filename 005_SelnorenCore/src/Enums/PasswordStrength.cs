namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Strength rating of a new password.
    /// </summary>
    public enum PasswordStrength
    {
        Weak,
        Good,
        Strong,
        VeryStrong
    }
}
