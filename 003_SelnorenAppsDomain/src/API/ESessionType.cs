/*
 * Enumerates session types; COUNTER_TRANSACTION is the zero default value.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ESessionType
    {
        COUNTER_TRANSACTION,
        SUBSCRIPTION,
        UNKNOWN,
        CORRECTION
    }
}
