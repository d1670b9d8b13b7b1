/*
 * Enumerates terrain surfaces, with GRASS as the zero default value.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ETerrainSurface
    {
        GRASS,
        HARDENED,
        GRASS_HARDENED,
    }
}
