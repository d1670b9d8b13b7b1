/*
 * Enumerates terms acceptance states; CreateAccountRequest defaults its answer to the ACCEPTED
 * name.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ETCVersionAcceptedState
    {
        NOT_ASKED,
        ACCEPTED,
    }
}
