/*
 * Enumerates facility availability values, with FREE as the zero default.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum EFacilityAvailability
    {
        FREE,
        NO,
        PAID,
        Available,
        Limited,
    }
}
