/*
 * Enumerates location types, with HARBOR as the zero default value.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum LocationType
    {
        HARBOR,
        CAMPING,
        LAUNDRETTE,
        OTHER,
        Mobile
    }
}
