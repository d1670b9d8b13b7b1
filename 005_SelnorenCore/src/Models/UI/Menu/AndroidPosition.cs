namespace Selnoren.Core.Models.UI.Menu
{
    /// <summary>
    /// Where an Android toolbar item goes: None keeps it in the overflow menu.
    /// </summary>
    public enum AndroidPosition
    {
        None,
        Default,
        Hidden,
        ActionBar
    }
}
