/*
 * Enumerates two location types, with CAMPING as the zero default value.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ELocationType
    {
        CAMPING,
        Camperplaats,
    }
}
