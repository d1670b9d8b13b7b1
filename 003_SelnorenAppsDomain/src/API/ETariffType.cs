/*
 * Enumerates tariff types; UNKNOWN is the zero default, so a value never assigned reads as
 * UNKNOWN.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ETariffType
    {
        UNKNOWN,
        UNIT_PRICE,
        OBJECT_LENGTH_PRICE,
        PER_PERSON_PRICE,
        STARTUP_PRICE,
        CREDIT_CARD_ADDITION,
        MINIMUM_ADDITION,
        RESERVATION,
        TIME_OUT_RESERVATION,
        CANCELLATION_RESERVATION
    }
}
