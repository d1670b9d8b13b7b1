/*
 * Holds flag values for a reservation state; CREATED is zero, so HasFlag(CREATED) is true for
 * every value.
 */
using System;

namespace Selnoren.Apps.Domain.API
{
    [Flags]
    public enum EReservationState
    {
        CREATED = 0,
        DUE = 1,
        ASSIGN = 2,
        ACTIVE = 4,
        CANCELED = 8,
        TIMEOUT = 16,
        STOPPED = 32,
        NOTSUPPORTED = 64,
        Reserved = 128
    }

}
