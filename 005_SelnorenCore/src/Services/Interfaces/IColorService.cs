namespace Selnoren.Core.Services.Interfaces
{
    /// <summary>
    /// Each property yields a platform colour reference as text.
    /// </summary>
    public interface IColorService
    {
        string ChatTextColorRed { get; }
        string ChatTextColorBlack { get; }
        string ServiceActiveColor { get; }
        string ServiceDefaultColor { get; }
    }
}
