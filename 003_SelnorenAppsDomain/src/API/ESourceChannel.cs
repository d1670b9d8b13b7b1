/*
 * Enumerates source channels, with APP as the zero default value.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ESourceChannel
    {
        APP,
        WEBSITE,
        TERMINAL,
        UNKNOWN
    }
}
