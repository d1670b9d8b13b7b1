namespace Selnoren.Core.Enums
{
    /// <summary>
    /// Mode of the log-in screen. Login is first, so it is the default of a start without parameter.
    /// </summary>
    public enum LoginType
    {
        Login,
        Back,
        Default,
        Portal
    }
}
