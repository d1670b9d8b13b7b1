namespace Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx
{
    public static class SpacingHelper
    {
        /// <summary>
        /// Spacing row heights in dp, handed to a space row as its data.
        /// </summary>
        public static class SpacingType
        {
            public const int Large = 24;
        }
    }
}
