/*
 * Maps a terrain surface value and its translation to a nullable enum.
 */
using System;

using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class TerrainSurfaceObject
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("translation")]
        public string Translation { get; set; }

        [JsonIgnore]
        public ETerrainSurface? TerrainSurface => Enum.TryParse(Value, out ETerrainSurface terrainSurface) ? terrainSurface : (ETerrainSurface?) null;
    }
}
