/*
 * Enumerates whether something can be reserved, with NOT_RESERVABLE as the default.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum EReserved
    {
        NOT_RESERVABLE,
        RESERVABLE
    }
}
