namespace Selnoren.Core.Models.Dialog
{
    /// <summary>
    /// Kind of a dialog button.
    /// </summary>
    public enum DialogButtonType
    {
        Default,
        Cancel
    }
}
