/*
 * Enumerates cost request kinds; CostRequest sends the member name as startSessionType.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ERequestCostsType
    {
        SESSION,
        RESERVATION
    }
}
