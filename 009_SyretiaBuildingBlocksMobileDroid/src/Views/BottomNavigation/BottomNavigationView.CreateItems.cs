using Android.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation
{
    public partial class BottomNavigationView
    {
        /// <summary>
        /// Rebuilds every tab view from the items into the one horizontal container of this bar,
        /// which is made on the first call.
        /// </summary>
        private void CreateItems()
        {
            if (_linearLayoutContainer == null)
            {
                _linearLayoutContainer = new LinearLayout(Context)
                {
                    Orientation = Orientation.Horizontal,
                    LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent)
                };
                AddView(_linearLayoutContainer);
            }

            _linearLayoutContainer.RemoveAllViews();
            _itemViews.Clear();
            CreateItems(_linearLayoutContainer);
        }
    }
}
