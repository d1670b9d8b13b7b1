namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Keyboard kind of an input row; Number is the name the Android converter reads for Integer.
    /// </summary>
    public enum InputTypeEnum
    {
        Text,
        Integer,
        Decimal,
        Email,
        UserName,
        Number = Integer
    }
}
