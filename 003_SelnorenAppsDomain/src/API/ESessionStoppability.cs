/*
 * Enumerates stoppability values for a session, with NOT_STOPPABLE as the zero default.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ESessionStoppability
    {
        NOT_STOPPABLE,
        STOPPABLE,
        CANCELLABLE,
        ApplicableTimeLimited,
        Available,
        Blocked,
        Interruptible
    }
}
