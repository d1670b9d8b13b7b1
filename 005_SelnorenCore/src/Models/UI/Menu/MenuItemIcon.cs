namespace Selnoren.Core.Models.UI.Menu
{
    /// <summary>
    /// Icon of a toolbar item; None shows the item as text.
    /// </summary>
    public enum MenuItemIcon
    {
        None,
        Back,
        Close,
        Download,
        Filter,
        Logout,
        Print,
        Refresh,
        Save,
        Check
    }
}
