using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Selnoren.Droid.Shared.Extensions;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Views.Activities
{
    /// <summary>
    /// Base of the app's activities: a toolbar, no bottom navigation unless a screen turns it on,
    /// and an options menu built from the bound menu items.
    /// </summary>
    public abstract class BaseActivity<TViewModel> : BuildingBlockActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected override bool HasToolbar => true;

        public override bool HasBottomNavigation => false;

        private IEnumerable<Core.Models.UI.Menu.MenuItem> _menuItems;
        public IEnumerable<Core.Models.UI.Menu.MenuItem> MenuItems
        {
            get => _menuItems;
            // Each new list rebuilds the options menu.
            set
            {
                _menuItems = value;

                InvalidateOptionsMenu();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Clear();

            var menuItems = MenuItems?.ToList();
            if (menuItems != null && menuItems.Any())
            {
                menu.AddItems(menuItems);
            }

            base.OnCreateOptionsMenu(menu);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The item id is the item's index in the menu items (see MenuExtensions.AddItems).
            if (MenuItems != null && item.ItemId >= 0 && item.ItemId < MenuItems.Count())
            {
                MenuItems.ElementAt(item.ItemId).Command?.Execute();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
