namespace Selnoren.Core.Models.UI.Menu
{
    /// <summary>
    /// Side of the iOS navigation bar an item goes to.
    /// </summary>
    public enum IOSPosition
    {
        Undefined,
        Left,
        Right
    }
}
