namespace Syretia.BuildingBlocks.Mobile.Droid.Models
{
    /// <summary>
    /// One row of a definition adapter: the view type that picks its holder and the object bound
    /// as the row's DataContext. Data may be null, as for dividers.
    /// </summary>
    public class AdapterDefinitionHolder
    {
        public AdapterDefinitionHolder(int viewType, object data)
        {
            ViewType = viewType;
            Data = data;
        }

        public int ViewType { get; }

        public object Data { get; }
    }
}
