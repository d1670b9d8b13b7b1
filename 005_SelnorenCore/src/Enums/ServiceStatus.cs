namespace Selnoren.Core.Enums
{
    /// <summary>
    /// State of a service tile on the start/stop screen; Activated is the name the Android adapter reads for Active.
    /// </summary>
    public enum ServiceStatus
    {
        Active,
        InActive,
        Reserved,
        Waiting,
        Activated = Active
    }
}
