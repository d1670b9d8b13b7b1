/*
 * Fills an Android options menu from shared menu-item models and maps their icon enum to drawable
 * resources. AddItems skips disabled and hidden items. It gives each added item its list index as
 * its id, so a tapped id leads back to items[i]. An item is pinned to the action bar when it has
 * an icon or an ActionBar position, and other items go to the overflow menu.
 */
using Android.Views;
using System.Collections.Generic;
using Selnoren.Core.Models.UI.Menu;

namespace Selnoren.Droid.Shared.Extensions
{
    public static class MenuExtensions
    {
        public static IMenu AddItems(this IMenu menu, List<MenuItem> items)
        {
            // Ids follow list indices, not the count of added items: with [hidden, A], A gets id
            // 1.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];

                if (item.Enabled && item.AndroidPosition != AndroidPosition.Hidden)
                {
                    if (item.Icon != MenuItemIcon.None)
                    {
                        // An icon always pins the item, whatever its AndroidPosition.
                        menu?.Add(0, i, 0, item.Text)?.SetIcon(GetMenuIcon(item.Icon))?.SetShowAsAction(ShowAsAction.Always);
                    }
                    else if (item.AndroidPosition == AndroidPosition.ActionBar)
                    {
                        menu?.Add(0, i, 0, item.Text)?.SetShowAsAction(ShowAsAction.Always);
                    }
                    else
                    {
                        menu?.Add(0, i, 0, item.Text);
                    }
                }
            }

            return menu;
        }

        private static int GetMenuIcon(MenuItemIcon icon)
        {
            switch (icon)
            {
                case MenuItemIcon.Refresh:
                    {
                        return Resource.Drawable.ic_action_refresh;
                    }

                case MenuItemIcon.Save:
                    {
                        return Resource.Drawable.ic_save;
                    }

                case MenuItemIcon.Logout:
                    {
                        return Resource.Drawable.ic_logout;
                    }

                case MenuItemIcon.Check:
                    {
                        return Resource.Drawable.ic_save;
                    }

                case MenuItemIcon.Print:
                    {
                        return Resource.Drawable.ic_print;
                    }

                case MenuItemIcon.Filter:
                    {
                        return Resource.Drawable.ic_filter_white;
                    }
            }

            // Icons without a case, such as None, give 0, meaning no drawable.
            return 0;
        }
    }
}
