using System;

namespace Selnoren.Apps.Domain.API
{
    /// <summary>
    /// States are separate bits so several can be combined; SESSION_WAIT_ON is zero and tests true
    /// with HasFlag.
    /// </summary>
    [Flags]
    public enum ESessionState
    {
        // Start state
        SESSION_WAIT_ON = 0,

        // User used session
        SESSION_ON = 1,
        /// <summary>
        /// Waiting for the disconnect after the session was in use.
        /// </summary>
        SESSION_WAIT_OFF = 2,

        // End states
        SESSION_FINISHED = 4,
        SESSION_CANCELLED = 8,
        SESSION_SUSPENDED = 16,
        SESSION_BLOCKED = 32,
        SESSION_TIMED_OUT = 64,

        // Reserved a connector
        SESSION_RESERVED = 128,
        /// <summary>
        /// Reservation outcomes follow SESSION_RESERVED in the higher bits.
        /// </summary>
        RESERVATION_CANCELLED = 256,
        RESERVATION_TIMED_OUT = 512,

        // If we get a new state, fallback on unknown
        Unknown = 1024,
        Error = 2048,
        FullyBilled = 4096,
        FullyBilledPartially = 8192,
        Idle = 16384,
        Start = 32768,
        Start_failed = 65536,
        Started = 131072,
        Stopped = 262144,
        Terminated = 524288,
        WaitConfirmation = 1048576,
    }
}
