/*
 * Enumerates connector states; the member names mix upper-case and Pascal-case.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum EConnectorState
    {
        AVAILABLE,
        OCCUPIED,
        FAULTED,
        STOPPABLE,
        RESERVED_BY_OTHERS,
        RESERVED_BY_YOU,
        InUse,
        NotConnected,
        NotYet,
        Preparing,
        Reserved,
    }
}
