/*
 * Enumerates location status values; PRODUCTION_PHASE is the zero default, and the member names
 * mix upper-case and Pascal-case.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ELocationStatus
    {
        PRODUCTION_PHASE,
        TERMINATED,
        TEST_PHASE,
        UNDER_CONSTRUCTION,
        INFORMATION_ONLY,
        ACTIVE,
        CLOSED,
        AVAILABLE,
        BOOKED,
        ReservedLimited,
        ReservedOccupied
    }
}
